using System.Diagnostics;

namespace PicVidAskAns.Tests;

/// <summary>Starts the app in the host (the phone's stand-in) on a device folder, as a user would.</summary>
static class HostRun
{
    static readonly string hostDll = Path.Combine(AppContext.BaseDirectory, "Host.dll");

    /// <summary>
    /// Runs the commands and returns what the host printed, split into screens: the start's first,
    /// then one a command ("> command" and what followed it).
    /// </summary>
    public static List<string> Run(string device, params string[] commands)
    {
        var start = new ProcessStartInfo("dotnet", [hostDll, device])
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            StandardOutputEncoding = System.Text.Encoding.UTF8,
            StandardInputEncoding = new System.Text.UTF8Encoding(false),
        };
        using var host = Process.Start(start)!;
        var error = host.StandardError.ReadToEndAsync();
        foreach (var command in commands) host.StandardInput.WriteLine(command);
        host.StandardInput.WriteLine("quit");
        var output = host.StandardOutput.ReadToEnd();
        Assert.True(host.WaitForExit(60_000), "the host did not end");
        Assert.True(host.ExitCode == 0, output + error.Result);
        var screens = new List<string>();
        foreach (var line in output.Split('\n'))
        {
            if (screens.Count == 0 || line.StartsWith("> ")) screens.Add(string.Empty);
            screens[^1] += line.TrimEnd('\r') + "\n";
        }
        return screens;
    }
}
