/*
 * Builds SetupWindow in English and drives its SetupViewModel through commands, as the buttons
 * would, then checks the model's step flags and what the window renders. The steps run Welcome,
 * License, Options, then installing and Finish. Next on License waits for ToggleAgree, and Next on
 * Options starts the install.
 */
using Alvavan.Setup;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Presenters;
using Avalonia.Headless.XUnit;
using Avalonia.Interactivity;
using Avalonia.Media;
using Avalonia.Threading;
using Avalonia.VisualTree;

/// <summary>The setup wizard as SetupWindow builds it.</summary>
public class WizardTests
{
    private static (SetupWindow Window, SetupViewModel Model) Open()
    {
        // Cli.Args is process-wide and read when the window is built, so it is set first.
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
        // The install starts right on the third Next; the test then waits for it to end.
        Assert.True(model.IsInstalling);
        await model.WaitForInstallAsync();
        // Runs the jobs the install posted to the UI thread, so the step flags are current.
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
        // Next on Finish hides the window and starts the installed UI with --first-run and the
        // chosen language.
        model.NextCommand.Execute(null);
        Assert.False(window.IsVisible);
        var launched = Path.Combine(dir, "ui", "launched.txt");
        Assert.True(SpinWait.SpinUntil(() => File.Exists(launched), 5000));
        // The file can exist before its text is written, so the content is polled too.
        Assert.True(SpinWait.SpinUntil(() => File.ReadAllText(launched).Trim() == "--first-run --lang en", 5000));
    }

    [AvaloniaFact]
    public async Task Failed_install_returns_to_options_with_the_failure_shown()
    {
        var (window, model) = Open();
        await InstallInto(model, TestApp.UnmakeableDir());

        Assert.True(model.IsOptions);
        Assert.True(model.InstallFailed);
        Assert.Equal(SetupStrings.En.InstallFailed, model.CurrentFile);
        // Next stays enabled on the failed Options step so the install can be run again.
        Assert.True(model.NextCommand.CanExecute(null));

        // Exactly one visible text may carry the failure, in either language, so a leftover copy
        // would make SingleOrDefault throw.
        string? FailureShown() => window.GetVisualDescendants().OfType<TextBlock>()
            .SingleOrDefault(t => t.IsEffectivelyVisible && (t.Text == SetupStrings.En.InstallFailed || t.Text == SetupStrings.De.InstallFailed))?.Text;
        Assert.Equal(SetupStrings.En.InstallFailed, FailureShown());
        model.SelectLangCommand.Execute("de");
        Dispatcher.UIThread.RunJobs();
        Assert.Equal(SetupStrings.De.InstallFailed, FailureShown());
    }

    [AvaloniaFact]
    public void License_step_holds_Next_until_the_terms_are_accepted()
    {
        var (_, model) = Open();
        model.NextCommand.Execute(null);

        Assert.False(model.NextCommand.CanExecute(null));
        // Executing Next anyway leaves the wizard on License.
        model.NextCommand.Execute(null);
        Assert.True(model.IsLicense);

        model.ToggleAgreeCommand.Execute(null);
        model.NextCommand.Execute(null);
        Assert.True(model.IsOptions);
    }

    [AvaloniaFact]
    public void Choosing_a_language_in_the_menu_switches_the_texts_and_direction_and_closes_the_menu()
    {
        var (window, _) = Open();
        var menu = (PopupFlyoutBase)window.LangButton.Flyout!;
        menu.ShowAt(window.LangButton);
        Dispatcher.UIThread.RunJobs();

        var items = window.LangList.GetRealizedContainers().Select(c => (Button)((ContentPresenter)c).Child!).ToList();
        Assert.Equal(UpdateLanguage.All.Length, items.Count);
        // Each language button carries its code in Tag, and raising Click acts as a press.
        items.Single(b => (string?)b.Tag == "ar").RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
        Dispatcher.UIThread.RunJobs();

        Assert.Equal(SetupStrings.Ar.SetupTitle, window.Title);
        Assert.Equal(FlowDirection.RightToLeft, window.FlowDirection);
        Assert.False(menu.IsOpen);
    }

    [AvaloniaFact]
    public void Rail_on_options_shows_two_steps_done_one_current_and_two_pending()
    {
        var (window, model) = Open();
        model.NextCommand.Execute(null);
        model.ToggleAgreeCommand.Execute(null);
        model.NextCommand.Execute(null);
        // Lays the window out so the step rail's rows are realized before they are read.
        window.UpdateLayout();

        var rows = window.StepList.GetRealizedContainers().Select(c => (Border)((ContentPresenter)c).Child!).ToList();
        // The check mark shows on the two done steps, and only the current step's row gets a fill.
        Assert.Equal([true, true, false, false, false], rows.Select(r => r.GetVisualDescendants().OfType<Avalonia.Controls.Shapes.Path>().Single().IsVisible));
        Assert.Equal([false, false, true, false, false], rows.Select(r => r.Background != Brushes.Transparent));
    }
}
