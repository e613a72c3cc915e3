/*
 * Runs a five-screen installer window: Welcome, License, Options, Installing and Finish. The view
 * model keeps the step, UI language, license agreement, install options and progress, and
 * re-raises change notifications for the computed properties that depend on them. Next on Options
 * moves to step 4 and starts RunInstallAsync. That method reports progress through the injected
 * dispatch delegate and then moves to Finish on success or back to Options on failure. Finish can
 * launch the installed UI with the chosen language before raising CloseRequested. The install
 * call, UI-thread dispatch and post-success pause are constructor parameters with production
 * defaults.
 */
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Media.Immutable;
using Avalonia.Threading;

namespace Alvavan.Setup;

/// <summary>
/// The installer's own window state. Steps: 1 Welcome → 2 License → 3 Options → 4 Installing
/// (auto) → 5 Finish. <c>Next</c> on Options starts the engine install; <c>Back</c> is disabled mid-install.
/// </summary>
public sealed class SetupViewModel : ObservableObject
{
    /// <summary>
    /// Immutable brushes shared by every instance; the rail rows and the Next button choose among
    /// them by step state.
    /// </summary>
    internal static readonly IBrush Accent = new ImmutableSolidColorBrush(Color.Parse("#3b6ef5"));
    private static readonly IBrush AccentText = new ImmutableSolidColorBrush(Color.Parse("#5b86f7"));
    private static readonly IBrush Green = new ImmutableSolidColorBrush(Color.Parse("#1fae63"));
    private static readonly IBrush Muted = new ImmutableSolidColorBrush(Color.Parse("#a4adc6"));
    private static readonly IBrush Faint = new ImmutableSolidColorBrush(Color.Parse("#646e85"));
    private static readonly IBrush RowCurrentBg = new ImmutableSolidColorBrush(Color.Parse("#1A5b86f7")); // rgba(91,134,247,.10)
    internal static readonly IBrush PendingRing = new ImmutableSolidColorBrush(Color.Parse("#24FFFFFF")); // rgba(255,255,255,.14)

    /// <summary>
    /// Called with install folder, desktop-shortcut flag, startup flag, language code, progress
    /// sink and token, in the order RunInstallAsync passes them.
    /// </summary>
    private readonly Func<string, bool, bool, string, IProgress<double>, CancellationToken, Task<EngineResult>> _install;
    /// <summary>
    /// Every state change made after the install await goes through this, because the awaits use
    /// ConfigureAwait(false) and may resume off the UI thread.
    /// </summary>
    private readonly Action<Action> _dispatch;
    /// <summary>
    /// Pause after a successful install so the full bar is visible before Finish; tests can pass an
    /// instant delay.
    /// </summary>
    private readonly Func<TimeSpan, Task> _settle;
    /// <summary>
    /// Starts completed so WaitForInstallAsync returns at once before any install has begun.
    /// </summary>
    private Task _installTask = Task.CompletedTask;

    private string _lang = "fa";
    private int _step = 1;

    /// <summary>Waits for the engine install to finish — only non-idle while on the Installing step. Test seam.</summary>
    public Task WaitForInstallAsync() => _installTask;

    public SetupViewModel(
        Func<string, bool, bool, string, IProgress<double>, CancellationToken, Task<EngineResult>>? install = null,
        Action<Action>? dispatch = null,
        Func<TimeSpan, Task>? settle = null,
        // isPersian is only the fallback; `languageCode` wins.
        bool isPersian = false,
        string? languageCode = null)
    {
        _install = install ?? ((dir, desktop, startup, lang, progress, ct) =>
            EngineRunner.InstallAsync(dir, desktop, startup, lang, progress, ct));
        _dispatch = dispatch ?? (a => Dispatcher.UIThread.Post(a));
        _settle = settle ?? Task.Delay;
        // When Normalize yields null for a missing or unsupported code, isPersian chooses between
        // "fa" and "en".
        _lang = UpdateLanguage.Normalize(languageCode) ?? (isPersian ? "fa" : "en");
        InstallPath = DefaultInstallPath();
        RebuildSteps();
        Raise(nameof(SpaceLine));
    }

    /// <summary>
    /// Per-user default under the local application data folder, e.g.
    /// LocalApplicationData\Programs\ALVAVAN.
    /// </summary>
    public static string DefaultInstallPath() =>
        Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Programs", "ALVAVAN");

    /// <summary>True when the UI language is Persian.</summary>
    public bool IsPersian => _lang == "fa";

    public SetupStrings Strings => SetupStrings.For(_lang);

    /// <summary>The name SetupWindow.axaml binds the strings under.</summary>
    public SetupStrings T => Strings;

    public FlowDirection FlowDirection => UpdateLanguage.IsRtl(_lang) ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;

    public string LangLabel => Alvavan.Localization.LanguageTags.MenuLabel(_lang);

    /// <summary>The currently chosen UI language code — passed on to the engine install and the first run.</summary>
    public string LanguageCode => _lang;

    public HorizontalAlignment StartAlign => UpdateLanguage.IsRtl(_lang) ? HorizontalAlignment.Right : HorizontalAlignment.Left;

    public string LicenseBody => LicenseText.For(_lang);

    /// <summary>
    /// ToString(3) gives major.minor.build; a null version leaves just "v".
    /// </summary>
    public string VersionLine => "v" + typeof(SetupViewModel).Assembly.GetName().Version?.ToString(3);

    /// <summary>Every supported UI language as a menu row — endonym + badge + current state.</summary>
    public IReadOnlyList<LangOption> Languages =>
        UpdateLanguage.All.Select(c => new LangOption(c, UpdateLanguage.NativeName(c), Alvavan.Localization.LanguageTags.MenuLabel(c), c == _lang)).ToList();

    private RelayCommand? _selectLang;
    private RelayCommand? _toggleLang;

    /// <summary>Sets the UI language (no-op for an unsupported code).</summary>
    public RelayCommand SelectLangCommand => _selectLang ??= new RelayCommand(p =>
    {
        // A non-string parameter becomes null through the as-cast and is ignored like an
        // unsupported code.
        if (UpdateLanguage.Normalize(p as string) is { } code)
            SetLang(code);
    });

    /// <summary>Switches to the next supported language (direction, strings, copy reflow live).</summary>
    public RelayCommand ToggleLangCommand => _toggleLang ??= new RelayCommand(_ => SetLang(UpdateLanguage.Next(_lang)));

    private void SetLang(string code)
    {
        // An unchanged code returns early, avoiding a full round of notifications and a rail
        // rebuild.
        if (code == _lang)
            return;
        _lang = code;
        // Every property whose text or layout depends on the language must be in this list, or its
        // binding keeps the old language.
        foreach (var p in new[] { nameof(Strings), nameof(T), nameof(FlowDirection), nameof(LangLabel), nameof(LicenseBody), nameof(NextLabel), nameof(SpaceLine), nameof(InstallStatus), nameof(StartAlign), nameof(Languages) })
            Raise(p);
        // Rail labels are copied into StepRow records, so they must be rebuilt to change language.
        RebuildSteps();
    }

    /// <summary>Current screen, 1..5.</summary>
    public int Step
    {
        get => _step;
        private set
        {
            // Set returns false for an unchanged value, so nothing is raised or rebuilt.
            if (!Set(ref _step, value))
                return;
            foreach (var p in new[]
            {
                nameof(IsWelcome), nameof(IsLicense), nameof(IsOptions), nameof(IsInstalling), nameof(IsFinish),
                nameof(ShowBack), nameof(ShowCancel), nameof(NextLabel), nameof(NextBg), nameof(NextOpacity),
            })
                Raise(p);
            RebuildSteps();
            // CanAdvance reads Step, so the button's enabled state has to be re-queried.
            NextCommand.RaiseCanExecuteChanged();
        }
    }

    public bool IsWelcome => Step == 1;
    public bool IsLicense => Step == 2;
    public bool IsOptions => Step == 3;
    public bool IsInstalling => Step == 4;
    public bool IsFinish => Step == 5;
    /// <summary>Back is hidden on Welcome and disabled mid-install (hidden = not operated).</summary>
    public bool ShowBack => Step is > 1 and < 4;
    /// <summary>Close is hidden mid-install (and there's nothing to close on Finish).</summary>
    public bool ShowCancel => Step < 4;

    public string NextLabel => Step switch { 3 => Strings.Install, 5 => Strings.Finish, _ => Strings.Next };
    public IBrush NextBg => Step == 5 ? Green : Accent;
    public double NextOpacity => CanAdvance ? 1.0 : 0.4;

    /// <summary>
    /// Example: on step 2 with Agreed false this is false and NextOpacity is 0.4; on step 4
    /// Installing blocks it regardless of Agreed.
    /// </summary>
    private bool CanAdvance => (Step != 2 || Agreed) && !Installing;

    /// <summary>The left rail rows, rebuilt on every step or language change.</summary>
    public ObservableCollection<StepRow> Steps { get; } = new();

    /// <summary>
    /// Example at Step 3: rows 1 and 2 are done (green circle, muted label), row 3 is current
    /// (accent circle and tinted background), rows 4 and 5 are pending (faint, ring border).
    /// </summary>
    private void RebuildSteps()
    {
        Steps.Clear();
        var names = new[] { Strings.StepWelcome, Strings.StepLicense, Strings.StepOptions, Strings.StepInstall, Strings.StepFinish };
        for (var i = 0; i < names.Length; i++)
        {
            var number = i + 1;
            bool current = Step == number, done = Step > number;
            Steps.Add(new StepRow(
                number.ToString(CultureInfo.InvariantCulture), names[i],
                IsDone: done, IsNotDone: !done,
                RowBg: current ? RowCurrentBg : Brushes.Transparent,
                LabelFg: current ? AccentText : done ? Muted : Faint,
                CircleBg: done ? Green : current ? Accent : Brushes.Transparent,
                CircleFg: done || current ? Brushes.White : Faint,
                CircleBorder: done ? Green : current ? Accent : PendingRing));
        }
    }

    /// <summary>
    /// Step 4 matches no branch, so Next does nothing while installing even if CanAdvance were
    /// true.
    /// </summary>
    public RelayCommand NextCommand => _next ??= new RelayCommand(_ =>
    {
        if (!CanAdvance)
            return;
        if (Step == 3)
        {
            // Step moves before the task starts; RunInstallAsync sets Installing synchronously
            // before its first await, so Next is disabled at once.
            Step = 4;
            _installTask = RunInstallAsync();
        }
        else if (Step == 5)
        {
            OnFinish();
        }
        else if (Step < 4)
        {
            Step++;
        }
    }, _ => CanAdvance);

    public RelayCommand BackCommand => _back ??= new RelayCommand(_ =>
    {
        // Back works only between License and Options; it cannot leave Installing or Finish.
        if (Step is > 1 and < 4)
            Step--;
    });

    public RelayCommand CancelCommand => _cancel ??= new RelayCommand(_ =>
    {
        // Close is ignored once installing has begun.
        if (Step < 4)
            CloseRequested?.Invoke();
    });

    public event Action? CloseRequested;

    private RelayCommand? _next, _back, _cancel;

    // ── License ─────────────────────────────────────────────
    private bool _agreed;
    /// <summary>The license checkbox — gates <see cref="NextCommand"/> on the License step.</summary>
    public bool Agreed
    {
        get => _agreed;
        private set
        {
            // Agreed feeds CanAdvance, so the button's look and enabled state are refreshed only
            // on a real change.
            if (Set(ref _agreed, value))
            {
                Raise(nameof(NextOpacity));
                NextCommand.RaiseCanExecuteChanged();
            }
        }
    }

    public RelayCommand ToggleAgreeCommand => _toggleAgree ??= new RelayCommand(_ => Agreed = !Agreed);
    private RelayCommand? _toggleAgree;

    // ── Options ─────────────────────────────────────────────
    private string _installPath = "";
    /// <summary>The chosen install folder; <see cref="BrowseRequested"/> lets the window pop an OS folder picker.</summary>
    public string InstallPath
    {
        get => _installPath;
        // Free space depends on the folder's drive, so a new path refreshes SpaceLine.
        set { if (Set(ref _installPath, value)) Raise(nameof(SpaceLine)); }
    }

    public RelayCommand BrowseCommand => _browse ??= new RelayCommand(_ => BrowseRequested?.Invoke());

    public event Action? BrowseRequested;

    private RelayCommand? _browse;

    /// <summary>
    /// These plain setters raise nothing; the toggle commands raise the change themselves.
    /// </summary>
    public bool OptDesktop { get; set; } = true;
    public bool OptStartup { get; set; } = true;

    public RelayCommand ToggleDesktopCommand => _toggleDesktop ??= new RelayCommand(_ => { OptDesktop = !OptDesktop; Raise(nameof(OptDesktop)); });
    public RelayCommand ToggleStartupCommand => _toggleStartup ??= new RelayCommand(_ => { OptStartup = !OptStartup; Raise(nameof(OptStartup)); });

    private RelayCommand? _toggleDesktop, _toggleStartup;

    public string SpaceLine
    {
        get
        {
            // The dash stays when the path has no root, e.g. a relative path, or when DriveInfo
            // throws for a bad or unready drive.
            string free = "—";
            try
            {
                var root = Path.GetPathRoot(InstallPath);
                if (!string.IsNullOrEmpty(root))
                    free = Bytes(new DriveInfo(root).AvailableFreeSpace);
            }
            catch
            {
            }

            // The required size is a fixed string; the format from Strings places it before the
            // free space.
            return string.Format(CultureInfo.InvariantCulture, Strings.OptSpaceFmt, "113 MB", free);
        }
    }

    // ── Installing ──────────────────────────────────────────
    private bool _installing;

    /// <summary>True while the engine install is running — locks navigation forward/back.</summary>
    public bool Installing
    {
        get => _installing;
        private set
        {
            if (Set(ref _installing, value))
            {
                Raise(nameof(NextOpacity));
                NextCommand.RaiseCanExecuteChanged();
            }
        }
    }

    private double _progress;
    /// <summary>Bar + log track the engine's 0-1 progress directly.</summary>
    public double ProgressValue { get => _progress; private set => Set(ref _progress, value); }

    private string _pctStr = "0%";
    public string PctStr { get => _pctStr; private set => Set(ref _pctStr, value); }

    private string _currentFile = "";
    public string CurrentFile { get => _currentFile; private set => Set(ref _currentFile, value); }

    public ObservableCollection<string> LogLines { get; } = new();

    private bool _installFailed;
    public bool InstallFailed { get => _installFailed; private set => Set(ref _installFailed, value); }

    public string InstallStatus => Strings.InstallTitle;

    /// <summary>
    /// Names shown in the current-file line and log; the list is not passed to the install
    /// delegate, only mapped from the progress fraction.
    /// </summary>
    private static readonly string[] PayloadFiles =
    {
        "alvavan.exe", "pdmd.exe", "alvavan-native-host.exe", "alvavan-updater.exe",
        "ui\\alvavan-ui.exe", "ui\\alvavan-ui.dll", "ui\\coreclr.dll", "ui\\hostfxr.dll",
        "ui\\Avalonia.dll", "ui\\libSkiaSharp.dll", "ui\\Vazirmatn.ttf",
    };

    private async Task RunInstallAsync()
    {
        Installing = true;
        InstallFailed = false;
        ProgressValue = 0;
        PctStr = "0%";
        LogLines.Clear();
        CurrentFile = PayloadFiles[0];

        // Each report is wrapped in _dispatch so the bound properties change on the UI thread.
        var progress = new Progress<double>(p => _dispatch(() =>
        {
            ProgressValue = p;
            PctStr = ((int)Math.Round(p * 100)).ToString(CultureInfo.InvariantCulture) + "%";
            // Maps the fraction to a file count clamped to 1..11. Example: p = 0.5 gives ceil(5.5)
            // = 6, so CurrentFile is "ui\\alvavan-ui.dll" and the log grows to six lines.
            var n = Math.Min(PayloadFiles.Length, Math.Max(1, (int)Math.Ceiling(p * PayloadFiles.Length)));
            CurrentFile = PayloadFiles[n - 1];
            // The log only grows, so a later, smaller report never removes lines already shown.
            while (LogLines.Count < n)
                LogLines.Add(PayloadFiles[LogLines.Count]);
        }));

        EngineResult result;
        try
        {
            // No cancellation is offered; the token is always None.
            result = await _install(InstallPath, OptDesktop, OptStartup, LanguageCode, progress, CancellationToken.None).ConfigureAwait(false);
        }
        catch
        {
            // A thrown exception is treated like a reported failure, so the window still leaves
            // step 4.
            result = EngineResult.Failed;
        }

        if (result == EngineResult.Success)
        {
            // Fills the bar and log to completion even if the last report was below 1.
            _dispatch(() =>
            {
                ProgressValue = 1;
                PctStr = "100%";
                CurrentFile = PayloadFiles[^1];
                while (LogLines.Count < PayloadFiles.Length)
                    LogLines.Add(PayloadFiles[LogLines.Count]);
            });
            await _settle(TimeSpan.FromMilliseconds(650)).ConfigureAwait(false);
        }

        _dispatch(() =>
        {
            // Installing is cleared before Step changes so NextCommand is re-enabled on the screen
            // it lands on.
            Installing = false;
            if (result == EngineResult.Success)
            {
                Step = 5;
            }
            else
            {
                // InstallFailed stays true on Options until a retry's RunInstallAsync resets it;
                // the failure text replaces the file name.
                InstallFailed = true;
                CurrentFile = Strings.InstallFailed;
                Step = 3; // back to Options so the user can retry
            }
        });
    }

    // ── Finish ──────────────────────────────────────────────
    public bool RunAfter { get; set; } = true;

    public RelayCommand ToggleRunCommand => _toggleRun ??= new RelayCommand(_ => { RunAfter = !RunAfter; Raise(nameof(RunAfter)); });

    private RelayCommand? _toggleRun;

    private void OnFinish()
    {
        if (RunAfter)
            TryStart(Path.Combine(InstallPath, "ui", "alvavan-ui.exe"), "--first-run --lang " + LanguageCode);
        CloseRequested?.Invoke();
    }

    private static void TryStart(string path, string args)
    {
        try
        {
            // Runs the executable directly; any start failure is swallowed so the window still
            // closes.
            Process.Start(new ProcessStartInfo(path, args) { UseShellExecute = false });
        }
        catch
        {
        }
    }

    /// <summary>
    /// Divides by 1024 until below 1024 or at TB. Example: 5,368,709,120 gives "5.0 GB"; 150 GB
    /// prints without a decimal as "150 GB".
    /// </summary>
    private static string Bytes(long b)
    {
        string[] u = { "B", "KB", "MB", "GB", "TB" };
        double x = b;
        var i = 0;
        while (x >= 1024 && i < u.Length - 1)
        {
            x /= 1024;
            i++;
        }

        return x.ToString(x >= 100 ? "0" : "0.0", CultureInfo.InvariantCulture) + " " + u[i];
    }
}
