using Alvavan.Setup;
using Avalonia.Headless.XUnit;
using Avalonia.Threading;

/// <summary>The setup wizard as SetupWindow builds it.</summary>
public class WizardTests
{
    private static (SetupWindow Window, SetupViewModel Model) Open()
    {
        Cli.Args = ["--lang", "en"];
        var window = new SetupWindow();
        window.Show();
        return (window, (SetupViewModel)window.DataContext!);
    }

    /// <summary>Welcome → License (accepted) → Options with <paramref name="dir"/> → install.</summary>
    private static async Task InstallInto(SetupViewModel model, string dir)
    {
        model.NextCommand.Execute(null);
        model.ToggleAgreeCommand.Execute(null);
        model.NextCommand.Execute(null);
        model.InstallPath = dir;
        model.NextCommand.Execute(null);
        Assert.True(model.IsInstalling);
        await model.WaitForInstallAsync();
        Dispatcher.UIThread.RunJobs();
    }

    [AvaloniaFact]
    public async Task Wizard_installs_into_the_chosen_folder_and_finish_runs_the_ui_and_closes()
    {
        var (window, model) = Open();
        var dir = Path.Combine(TestApp.TempDir(), "ALVAVAN");

        await InstallInto(model, dir);

        Assert.True(model.IsFinish);
        Assert.True(File.Exists(Path.Combine(dir, "alvavan.exe")));
        model.NextCommand.Execute(null);
        Assert.False(window.IsVisible);
        var launched = Path.Combine(dir, "ui", "launched.txt");
        Assert.True(SpinWait.SpinUntil(() => File.Exists(launched), 5000));
        Assert.True(SpinWait.SpinUntil(() => File.ReadAllText(launched).Trim() == "--first-run --lang en", 5000));
    }

    [AvaloniaFact]
    public async Task Failed_install_returns_to_options_with_the_failure_shown()
    {
        var (_, model) = Open();
        var root = TestApp.TempDir();
        File.WriteAllText(Path.Combine(root, "file"), "");

        await InstallInto(model, Path.Combine(root, "file", "ALVAVAN"));

        Assert.True(model.IsOptions);
        Assert.True(model.InstallFailed);
        Assert.Equal(SetupStrings.En.InstallFailed, model.CurrentFile);
        Assert.True(model.NextCommand.CanExecute(null));
    }

    [AvaloniaFact]
    public void License_step_holds_Next_until_the_terms_are_accepted()
    {
        var (_, model) = Open();
        model.NextCommand.Execute(null);

        Assert.False(model.NextCommand.CanExecute(null));
        model.NextCommand.Execute(null);
        Assert.True(model.IsLicense);

        model.ToggleAgreeCommand.Execute(null);
        model.NextCommand.Execute(null);
        Assert.True(model.IsOptions);
    }
}
