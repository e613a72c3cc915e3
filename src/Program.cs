using System.IO;
using System.Runtime.Versioning;
using System.Diagnostics;
using Avalonia;
using Microsoft.Win32;

namespace Alvavan.Setup
{
    /// <summary>Setup entry point. /VERYSILENT installs headless (a fresh install also creates the shortcuts, an existing one keeps its choices),
    /// --run-engine runs the same install with the desktop and startup options from the command line, otherwise the setup wizard starts.</summary>
    internal static class Program
    {
        [STAThread]
        public static int Main(string[] args)
        {
            // Must be set before any Cli lookup below.
            Cli.Args = args;

            // Checked first, so /VERYSILENT takes precedence over --run-engine.
            if (Cli.Has("/VERYSILENT"))
            {
                /* --dir wins; without it, the registered folder, then the default */
                string dir = Cli.ValueOf("--dir") ?? (OperatingSystem.IsWindows() ? InstalledLocation() : null) ?? SetupViewModel.DefaultInstallPath();
                // A fresh install (no registered folder, or not Windows) gets true; an existing
                // one gets null to keep its earlier choices. Startup follows the same rule.
                bool? desktop = !OperatingSystem.IsWindows() || InstalledLocation() == null ? true : null;
                bool? startup = desktop;
                var result = EngineRunner.InstallAsync(dir, desktop, startup, UpdateLanguage.Current()).GetAwaiter().GetResult();
                // The UI is launched only after a successful install.
                if (result == EngineResult.Success && LaunchAfterVerySilent(Cli.Has)) TryLaunchInstalledUi(dir);
                // Exit code 90 marks a missing engine; every other failure maps to 1.
                return result switch
                {
                    EngineResult.Success => 0,
                    EngineResult.EngineMissing => 90,
                    _ => 1,
                };
            }

            if (Cli.Has("--run-engine"))
            {
                string dir = Cli.ValueOf("--dir") ?? SetupViewModel.DefaultInstallPath();
                // Unlike /VERYSILENT, this path ignores the registered folder and never launches
                // the UI. Both options default to on.
                var result = EngineRunner.InstallAsync(dir, !Cli.Has("--no-desktop"), !Cli.Has("--no-startup"), UpdateLanguage.Current()).GetAwaiter().GetResult();
                return result switch
                {
                    EngineResult.Success => 0,
                    EngineResult.EngineMissing => 90,
                    _ => 1,
                };
            }

            return BuildAvaloniaApp().StartWithClassicDesktopLifetime(args);
        }

        /* Launch after a silent install only with `--launch`; `--no-launch` wins if both appear. */
        internal static bool LaunchAfterVerySilent(Func<string, bool> has) => has("--launch") && !has("--no-launch");

        // Avalonia configuration, also used by the designer.
        public static AppBuilder BuildAvaloniaApp()
            => AppBuilder.Configure<App>()
                .UsePlatformDetect()
                .UseHarfBuzz();

        /* Install folder of this product from its per-user uninstall entry; null when the entry is missing or the folder does not exist. */
        [SupportedOSPlatform("windows")]
        internal static string? InstalledLocation()
        {
            try
            {
                // Only the current user's hive is read, so per-machine installs are not found.
                using var key = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Uninstall\{D4A7C0E1-52B8-4F3A-9E67-1B2C3D4E5F60}_is1");
                string? loc = key?.GetValue("InstallLocation") as string;
                loc = loc?.TrimEnd('\\');
                return string.IsNullOrWhiteSpace(loc) || !Directory.Exists(loc) ? null : loc;
            }
            catch
            {
                // Any registry failure counts as not installed.
                return null;
            }
        }

        /// <summary>Start the just-installed product UI <c>{INSTALL}\ui\alvavan-ui.exe</c> from <paramref name="installDir"/>, if present.
        /// UseShellExecute keeps the new process independent of this one.</summary>
        internal static void TryLaunchInstalledUi(string installDir)
        {
            // Launch failures are swallowed so they never change the install's exit code.
            try
            {
                string exe = Path.Combine(installDir, "ui", "alvavan-ui.exe");
                if (File.Exists(exe))
                    Process.Start(new ProcessStartInfo(exe) { UseShellExecute = true });
            }
            catch
            {
            }
        }
    }

    /// <summary>Command-line arguments: /VERYSILENT, /SILENT, --run-engine, --dir, --no-desktop, --no-startup, --launch, --no-launch.</summary>
    internal static class Cli
    {
        public static string[] Args = Array.Empty<string>();

        public static bool Has(string flag)
        {
            foreach (var a in Args)
                if (string.Equals(a, flag, StringComparison.OrdinalIgnoreCase)) return true;
            return false;
        }

        public static string? ValueOf(string flag)
        {
            // Stops one short of the end, so a flag given last yields null. The first occurrence
            // wins.
            for (int i = 0; i < Args.Length - 1; i++)
                if (string.Equals(Args[i], flag, StringComparison.OrdinalIgnoreCase)) return Args[i + 1];
            return null;
        }
    }
}
