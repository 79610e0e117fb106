using DrareNia.Host;
using DrareNia.Server;
using Microsoft.AspNetCore.Builder;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace DrareNia.Tests;

/// <summary>
/// A phone (the host stand-in) with the app installed, talking to a fresh server stand-in, driven
/// as a person drives it: a command in, the screen out.
/// </summary>
public sealed class Device : IDisposable
{
    private WebApplication _server;
    private AndroidHost _host;

    public string DataFolder { get; }
    /// <summary>What the device printed: the launcher, browser and share sheet, and the host's own notes.</summary>
    public List<string> Printed { get; } = new();

    // The app's log sink names an outside host; the tests point it at this machine.
    static Device() => Environment.SetEnvironmentVariable("SYSLOG_HOST", "127.0.0.1");

    private Device(string dataFolder) { DataFolder = dataFolder; }

    /// <summary>Starts on a device whose intro was already seen, unless firstRun; the menu shows.</summary>
    public static Device Start(bool firstRun = false, Action<CompanyData> serverData = null)
    {
        var device = new Device(Directory.CreateTempSubdirectory("drarenia-").FullName);
        if (!firstRun) File.WriteAllText(Path.Combine(device.DataFolder, "preferences.json"), "{\"isFirstOpenApp\":\"False\"}");
        device._server = CompanyServer.Build();
        serverData?.Invoke(CompanyServer.Data);
        CardPayment.ApproveAuthorizations(false);
        device._server.StartAsync().GetAwaiter().GetResult();
        device.Launch();
        return device;
    }

    /// <summary>Starts the app again on the same device, as after closing it.</summary>
    public void Launch()
    {
        _host?.Dispose();
        _host = AndroidHost.Start(DataFolder, line => { lock (Printed) Printed.Add(line); });
    }

    /// <summary>Runs the commands in order and returns the screen after them.</summary>
    public string Do(params string[] commands)
    {
        foreach (var command in commands) _host.Run(command);
        return _host.Screen();
    }

    /// <summary>How many pages the navigation holds, the one shown included.</summary>
    public int PagesOpen => _host.CurrentPage.Navigation.NavigationStack.Count;

    public void StopServer() => _server.StopAsync().GetAwaiter().GetResult();

    public void Dispose()
    {
        _host?.Dispose();
        _server.StopAsync().GetAwaiter().GetResult();
        _server.DisposeAsync().AsTask().GetAwaiter().GetResult();
    }
}
