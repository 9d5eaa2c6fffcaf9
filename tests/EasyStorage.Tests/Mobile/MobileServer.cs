using System.Diagnostics;
using EasyStorage.Tests.Driver;

namespace EasyStorage.Tests.Mobile;

/// <summary>
/// The stand-in server started from its build output on a free port, serving the mobile API from
/// the data file shipped beside it; the screens' tests share it. It listens on 127.0.0.2, a loopback
/// address that the app's AndroidEmulatorUrlHelper leaves as it is (127.0.0.1 it turns into 10.0.2.2).
/// What it logs is kept to be read.
/// </summary>
public sealed class MobileServer : IDisposable
{
    private readonly Process _server;
    private readonly List<string> _output = [];

    public MobileServer() : this([])
    {
    }

    /// <summary>A stand-in started with settings of its own, e.g. <c>--settings=path</c>.</summary>
    private MobileServer(string[] arguments)
    {
        Url = $"http://127.0.0.2:{DriverProcesses.FreePort()}";
        var output = DriverProcesses.BuildOutput("stubs/EasyStorage.Server");
        var startInfo = new ProcessStartInfo(Path.Combine(output, OperatingSystem.IsWindows() ? "EasyStorage.Server.exe" : "EasyStorage.Server"))
        {
            WorkingDirectory = output,
            RedirectStandardOutput = true
        };
        startInfo.ArgumentList.Add("--urls");
        startInfo.ArgumentList.Add(Url);
        foreach (var argument in arguments) startInfo.ArgumentList.Add(argument);
        _server = Process.Start(startInfo)!;
        _server.OutputDataReceived += (_, line) =>
        {
            lock (_output) _output.Add(line.Data ?? "");
        };
        _server.BeginOutputReadLine();

        using var client = new HttpClient();
        var deadline = DateTime.UtcNow.AddSeconds(30);
        while (true)
        {
            try
            {
                client.PostAsync($"{Url}/api/mobile/v1/Shared/Shared/GetSharedDataRequest", new StringContent("{}", System.Text.Encoding.UTF8, "application/json"))
                    .GetAwaiter().GetResult().EnsureSuccessStatusCode();
                return;
            }
            catch (HttpRequestException) when (DateTime.UtcNow < deadline)
            {
                Thread.Sleep(200);
            }
        }
    }

    public string Url { get; }

    public string Output
    {
        get
        {
            lock (_output) return string.Join('\n', _output);
        }
    }

    public static MobileServer WithSettings(string settingsPath) => new([$"--settings={settingsPath}"]);

    public void Dispose()
    {
        _server.Kill(entireProcessTree: true);
        _server.WaitForExit();
    }
}
