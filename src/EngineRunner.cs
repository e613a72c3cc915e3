using System.ComponentModel;
using System.Diagnostics;
using System.IO;

namespace Alvavan.Setup;

/// <summary>How an engine run ended; Success is 0.</summary>
public enum EngineResult
{
    Success = 0,
    Failed,
    EngineMissing,
}

/// <summary>
/// Runs the product's installer engine, an Inno Setup-style setup shipped beside this one as
/// engine/alvavan-engine.exe, silently, and follows its log for the files it installs.
/// </summary>
public static class EngineRunner
{
    /// <summary>The payload's file count; progress is the files installed so far over this.</summary>
    internal const int PayloadFileCount = 223;

    private const string DestMarker = "Dest filename: ";

    /// <summary>The engine's most recently installed file, relative to the install folder.</summary>
    public static string? LastInstalledFile { get; private set; }

    /// <summary>
    /// A null option keeps the earlier choice, so its task is left out of /MERGETASKS.
    /// </summary>
    public static async Task<EngineResult> InstallAsync(string dir, bool? desktop, bool? startup, string language,
        IProgress<double>? progress = null, CancellationToken cancellationToken = default)
    {
        var engine = Path.Combine(AppContext.BaseDirectory, "engine", "alvavan-engine.exe");
        if (!File.Exists(engine))
            return EngineResult.EngineMissing;

        var log = Path.GetTempFileName();
        try
        {
            var start = new ProcessStartInfo(engine) { UseShellExecute = false };
            foreach (var arg in new[] { "/VERYSILENT", "/SUPPRESSMSGBOXES", "/NORESTART", "/DIR=" + dir, "/LANG=" + language, "/LOG=" + log })
                start.ArgumentList.Add(arg);
            var tasks = new List<string>();
            if (desktop is { } d)
                tasks.Add(d ? "desktopicon" : "!desktopicon");
            if (startup is { } s)
                tasks.Add(s ? "startup" : "!startup");
            if (tasks.Count > 0)
                start.ArgumentList.Add("/MERGETASKS=" + string.Join(",", tasks));

            LastInstalledFile = null;
            Process process;
            try
            {
                // Without the shell, Start either gives a process or throws.
                process = Process.Start(start)!;
            }
            catch (Win32Exception)
            {
                return EngineResult.Failed;
            }

            using (process)
            using (var reader = new StreamReader(new FileStream(log, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete)))
            {
                var installed = 0;
                var pending = "";
                while (true)
                {
                    // Read once more after the exit, so the last lines are not lost.
                    var exited = process.HasExited;
                    pending += await reader.ReadToEndAsync(cancellationToken).ConfigureAwait(false);
                    int end;
                    while ((end = pending.IndexOf('\n')) >= 0)
                    {
                        var line = pending[..end].TrimEnd('\r');
                        pending = pending[(end + 1)..];
                        var at = line.IndexOf(DestMarker, StringComparison.Ordinal);
                        if (at < 0)
                            continue;
                        LastInstalledFile = Path.GetRelativePath(dir, line[(at + DestMarker.Length)..]);
                        progress?.Report(Math.Min(1.0, ++installed / (double)PayloadFileCount));
                    }
                    if (exited)
                        break;
                    await Task.Delay(50, cancellationToken).ConfigureAwait(false);
                }
                return process.ExitCode == 0 ? EngineResult.Success : EngineResult.Failed;
            }
        }
        finally
        {
            File.Delete(log);
        }
    }
}
