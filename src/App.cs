using Avalonia;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Media;
using Avalonia.Styling;
using Avalonia.Themes.Fluent;

namespace Alvavan.Setup;

/// <summary>The setup's Avalonia application: the Fluent theme, the fonts the windows look up, and the main window: the update window for /SILENT, else the wizard.</summary>
public sealed class App : Application
{
    public override void Initialize()
    {
        Styles.Add(new FluentTheme());
        // Both windows draw their own dark chrome; Fluent's hover and focus states must match it.
        RequestedThemeVariant = ThemeVariant.Dark;
        // A UI font list that covers Persian; the mono list is the update window's.
        Resources["AlvavanFont"] = new FontFamily("Vazirmatn, Segoe UI, Tahoma, Noto Sans, Noto Sans Arabic, DejaVu Sans, sans-serif");
        Resources["AlvavanMono"] = SilentUpdateWindow.Mono;
    }

    public override void OnFrameworkInitializationCompleted()
    {
        if (ApplicationLifetime is IClassicDesktopStyleApplicationLifetime desktop)
            // /SILENT shows only the update's progress, as in Inno Setup; /VERYSILENT never gets here.
            desktop.MainWindow = Cli.Has("/SILENT") ? new SilentUpdateWindow() : new SetupWindow();
        base.OnFrameworkInitializationCompleted();
    }
}
