/*
 * Opens the /SILENT update window with Cli.Args set first, since the window reads them as it is
 * built, then pumps the UI thread until the update ends. Success closes the window, while failure
 * keeps it up showing "Update failed" and a Close button.
 */
using Alvavan.Setup;
using Avalonia.Controls;
using Avalonia.Headless.XUnit;
using Avalonia.Threading;
using Avalonia.VisualTree;

/// <summary>The /SILENT update window with the stand-in engine.</summary>
public class SilentUpdateWindowTests
{
    private static SilentUpdateWindow Open(string dir)
    {
        // --no-launch keeps the installed UI from starting, which the first test checks by
        // launched.txt's absence.
        Cli.Args = ["/SILENT", "--dir", dir, "--no-launch", "--lang", "en"];
        var window = new SilentUpdateWindow();
        window.Show();
        return window;
    }

    [AvaloniaFact]
    public async Task Update_installs_into_dir_then_closes_without_launching_under_no_launch()
    {
        var dir = Path.Combine(TestApp.TempDir(), "ALVAVAN");
        var window = Open(dir);
        var closed = false;
        window.Closed += (_, _) => closed = true;

        await TestApp.WaitUntil(() => closed);

        Assert.True(File.Exists(Path.Combine(dir, "ui", "alvavan-ui.exe")));
        Assert.False(File.Exists(Path.Combine(dir, "ui", "launched.txt")));
    }

    [AvaloniaFact]
    public async Task Failed_update_stays_open_in_the_failed_state()
    {
        var window = Open(TestApp.UnmakeableDir());

        await TestApp.WaitUntil(() => window.GetVisualDescendants().OfType<TextBlock>().Any(t => t.Text == "Update failed"));

        Assert.True(window.IsVisible);
        Assert.Contains(window.GetVisualDescendants().OfType<Button>(), b => b.Content as string == "Close");
    }

    [AvaloniaFact]
    public async Task Failure_after_going_to_the_background_shows_the_window_without_installing_again()
    {
        // The engine copies the payload, then fails on tasks.txt, which is a folder here.
        var dir = Path.Combine(TestApp.TempDir(), "ALVAVAN");
        // A folder named tasks.txt lets the engine copy the payload and then fail when it writes
        // that file.
        var tasks = Directory.CreateDirectory(Path.Combine(dir, "tasks.txt")).FullName;
        var window = Open(dir);
        var closed = false;
        window.Closed += (_, _) => closed = true;
        // Hidden as if sent to the background; the failure must bring it back.
        window.Hide();

        await TestApp.WaitUntil(() => window.IsVisible);
        // A second run over the failed state would now succeed and close the window.
        Directory.Delete(tasks);
        // Waits long enough for a second install to finish and close the window, then runs the
        // posted jobs so any close would take effect.
        await Task.Delay(3000);
        Dispatcher.UIThread.RunJobs();

        Assert.False(closed);
        Assert.Contains(window.GetVisualDescendants().OfType<TextBlock>(), t => t.Text == "Update failed");
    }
}
