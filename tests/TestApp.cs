using Alvavan.Setup;
using Avalonia;
using Avalonia.Headless;
using Avalonia.Threading;

[assembly: AvaloniaTestApplication(typeof(TestApp))]
// Cli.Args and EngineRunner.LastInstalledFile are process-wide.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The program's own App on Avalonia's headless platform.</summary>
public static class TestApp
{
    public static AppBuilder BuildAvaloniaApp() => AppBuilder.Configure<App>().UseHeadless(new AvaloniaHeadlessPlatformOptions());

    public static string TempDir() => Directory.CreateTempSubdirectory("alvavan-test-").FullName;

    /// <summary>A folder that can't be made: its parent is a file.</summary>
    public static string UnmakeableDir()
    {
        var file = Path.Combine(TempDir(), "file");
        File.WriteAllText(file, "");
        return Path.Combine(file, "ALVAVAN");
    }

    /// <summary>Runs the UI thread's jobs until <paramref name="done"/> holds, for at most 20 s.</summary>
    public static async Task WaitUntil(Func<bool> done)
    {
        for (var waited = 0; !done(); waited += 50)
        {
            Assert.True(waited < 20_000, "timed out");
            await Task.Delay(50);
            Dispatcher.UIThread.RunJobs();
        }
    }
}
