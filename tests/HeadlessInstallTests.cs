/*
 * Runs the headless paths end to end, through Program.Main with /VERYSILENT or --run-engine and
 * through EngineRunner.InstallAsync directly, each into a fresh temp folder. The asserts read what
 * the engine and the installed UI leave behind: tasks.txt holds the task list the engine was
 * given, and ui/launched.txt appears once the UI starts.
 */
using Alvavan.Setup;

/// <summary>/VERYSILENT and --run-engine through Program.Main, with the stand-in engine.</summary>
public class HeadlessInstallTests
{
    [Fact]
    public void VerySilent_installs_into_dir_and_starts_the_installed_ui_with_launch()
    {
        var dir = Path.Combine(TestApp.TempDir(), "ALVAVAN");

        Assert.Equal(0, Program.Main(["/VERYSILENT", "--dir", dir, "--launch"]));

        Assert.True(File.Exists(Path.Combine(dir, "ui", "alvavan-ui.dll")));
        // Not Windows, so a fresh install: both shortcuts are asked for.
        Assert.Equal("desktopicon,startup", File.ReadAllText(Path.Combine(dir, "tasks.txt")).Trim());
        // The UI starts on its own after Main returns, so its file is polled for up to 5 s.
        Assert.True(SpinWait.SpinUntil(() => File.Exists(Path.Combine(dir, "ui", "launched.txt")), 5000));
    }

    [Fact]
    public void RunEngine_passes_its_options_and_exits_1_when_the_folder_cannot_be_made()
    {
        var dir = Path.Combine(TestApp.TempDir(), "ALVAVAN");

        // --no-desktop becomes !desktopicon while startup keeps its default, and --run-engine
        // alone starts nothing.
        Assert.Equal(0, Program.Main(["--run-engine", "--dir", dir, "--no-desktop"]));
        Assert.Equal("!desktopicon,startup", File.ReadAllText(Path.Combine(dir, "tasks.txt")).Trim());
        Assert.False(File.Exists(Path.Combine(dir, "ui", "launched.txt")));

        // The folder's parent is a file, so the engine fails and Main gives 1.
        Assert.Equal(1, Program.Main(["--run-engine", "--dir", TestApp.UnmakeableDir()]));
    }

    [Fact]
    public async Task Engine_log_gives_the_last_installed_file_and_progress_over_the_payload_count()
    {
        var dir = Path.Combine(TestApp.TempDir(), "ALVAVAN");
        var reports = new Recorder();

        Assert.Equal(EngineResult.Success, await EngineRunner.InstallAsync(dir, null, null, "en", reports, TestContext.Current.CancellationToken));

        Assert.Equal(Path.Combine("ui", "libSkiaSharp.dll"), EngineRunner.LastInstalledFile);
        // Each "Dest filename: " log line reports once, so 11 lines give 11 reports, the last
        // being 11 / 223, about 0.049.
        Assert.Equal(11, reports.Values.Count);
        Assert.Equal(11 / 223.0, reports.Values[^1], 6);
        // Both options null: the earlier choices stand, so no /MERGETASKS.
        Assert.Equal("", File.ReadAllText(Path.Combine(dir, "tasks.txt")).Trim());
    }

    private sealed class Recorder : IProgress<double>
    {
        public List<double> Values { get; } = [];

        public void Report(double value) => Values.Add(value);
    }
}
