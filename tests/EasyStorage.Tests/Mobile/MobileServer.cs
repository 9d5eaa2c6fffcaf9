using System.Diagnostics;
using EasyStorage.Tests.Driver;

namespace EasyStorage.Tests.Mobile;

/// <summary>
/// The stand-in server started from its build output on a free port, serving the mobile API from
/// the data file shipped beside it; the screens' tests share it. It listens on 127.0.0.2, a loopback
/// address that the app's AndroidEmulatorUrlHelper leaves as it is (127.0.0.1 it turns into 10.0.2.2).
/// </summary>
public sealed class MobileServer : IDisposable
{
    private readonly Process _server;

    public MobileServer()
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
        _server = Process.Start(startInfo)!;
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

    public void Dispose()
    {
        _server.Kill(entireProcessTree: true);
        _server.WaitForExit();
    }
}
