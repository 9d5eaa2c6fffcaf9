using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace EasyStorage.Tests.Driver;

/// <summary>
/// The stand-in server and a copy of the built driver, each its own process, in a folder of their
/// own: the driver's instance settings point at the server, and the server's settings list the
/// integration and the versions on offer.
/// </summary>
public sealed class DriverProcesses : IDisposable
{
    public static readonly Guid TenantId = Guid.NewGuid();

    private readonly StringBuilder _output = new();
    private readonly Process _server;
    private readonly HttpClient _httpClient = new();

    public DriverProcesses(Guid integrationId, string integrationType, object[]? versions = null)
    {
        IntegrationId = integrationId;
        Root = Directory.CreateTempSubdirectory("easystorage-driver-").FullName;
        DriverDirectory = Path.Combine(Root, "Driver");
        CopyDirectory(BuildOutput("EasyStorage.Integration.Desktop.Driver"), DriverDirectory);

        ServerUrl = $"http://127.0.0.1:{FreePort()}";
        var serverSettingsPath = Path.Combine(Root, "server.settings.json");
        File.WriteAllText(serverSettingsPath, JsonConvert.SerializeObject(new
        {
            Tenant = new { Id = TenantId, Name = "Tenant of the tests" },
            Integrations = new[] { new { Id = integrationId, Name = "Integration of the tests", Reference = "ref-1", Type = integrationType } },
            Versions = versions ?? []
        }));
        File.WriteAllText(InstanceSettingsPath, JsonConvert.SerializeObject(new
        {
            Instance = new { WebClientUrl = ServerUrl, InstanceName = "tests-" + Guid.NewGuid(), Integrations = new[] { new { Id = integrationId } } }
        }));

        _server = Start(Path.Combine(BuildOutput("stubs/EasyStorage.Server"), "EasyStorage.Server"), Root,
            "--urls", ServerUrl, $"--settings={serverSettingsPath}");
        WaitUntilListening(new Uri(ServerUrl).Port);
        Driver = Start(Path.Combine(DriverDirectory, "easystorage.integration.desktop.driver"), DriverDirectory, "start");
    }

    public Guid IntegrationId { get; }
    public string Root { get; }
    public string DriverDirectory { get; }
    public string ServerUrl { get; }
    public Process Driver { get; }
    public string InstanceSettingsPath => Path.Combine(DriverDirectory, "instance.settings.integration.desktop.driver.json");

    /// <summary>
    /// What the stand-in, the driver and the workers it starts (which share its standard error) have written so far.
    /// </summary>
    public string Output
    {
        get { lock (_output) return _output.ToString(); }
    }

    /// <summary>
    /// The output written after its first <paramref name="start"/> characters, once that holds the text or ten seconds
    /// have passed: a worker's lines reach it a moment after the driver's answer.
    /// </summary>
    public async Task<string> OutputAfter(int start, string text)
    {
        var deadline = DateTime.UtcNow.AddSeconds(10);
        while (!Output[start..].Contains(text) && DateTime.UtcNow < deadline) await Task.Delay(100);
        return Output[start..];
    }

    /// <summary>
    /// Sends a call through the stand-in to the connected driver, waiting until the driver has
    /// connected; returns the driver's answer.
    /// </summary>
    public async Task<JObject> CallDriver(string method, object? body = null)
    {
        var deadline = DateTime.UtcNow.AddSeconds(60);
        while (true)
        {
            HttpResponseMessage? response = null;
            try
            {
                response = await _httpClient.PostAsync($"{ServerUrl}/driver/{IntegrationId}/{method}",
                    new StringContent(JsonConvert.SerializeObject(body ?? new { }), Encoding.UTF8, "application/json"));
            }
            catch (HttpRequestException)
            {
            }

            if (response?.StatusCode == HttpStatusCode.OK) return JObject.Parse(await response.Content.ReadAsStringAsync());
            if (DateTime.UtcNow > deadline) throw new TimeoutException($"No answer to {method}. Output:\n{_output}");
            await Task.Delay(250);
        }
    }

    public void Dispose()
    {
        foreach (var process in new[] { Driver, _server })
        {
            if (!process.HasExited) process.Kill(entireProcessTree: true);
            process.WaitForExit();
        }
        _httpClient.Dispose();
        Directory.Delete(Root, recursive: true);
    }

    private Process Start(string program, string workingDirectory, params string[] arguments)
    {
        var startInfo = new ProcessStartInfo(OperatingSystem.IsWindows() ? program + ".exe" : program)
        {
            WorkingDirectory = workingDirectory,
            RedirectStandardOutput = true,
            RedirectStandardError = true
        };
        foreach (var argument in arguments) startInfo.ArgumentList.Add(argument);
        // The driver downloads its updates under the temporary folder: keep them in this one.
        startInfo.Environment["TMPDIR"] = Root;

        var process = Process.Start(startInfo)!;
        process.OutputDataReceived += (_, e) => { lock (_output) _output.AppendLine(e.Data); };
        process.ErrorDataReceived += (_, e) => { lock (_output) _output.AppendLine(e.Data); };
        process.BeginOutputReadLine();
        process.BeginErrorReadLine();
        return process;
    }

    /// <summary>
    /// A project's build output, in the configuration these tests were built in.
    /// </summary>
    internal static string BuildOutput(string projectFolder)
    {
        var testOutput = new DirectoryInfo(AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar));
        var repository = testOutput;
        while (!File.Exists(Path.Combine(repository.FullName, "EasyStorage.slnx"))) repository = repository.Parent!;

        return Path.Combine(repository.FullName, projectFolder, "bin", testOutput.Parent!.Name, testOutput.Name);
    }

    /// <summary>
    /// The driver exits when the server doesn't answer its first request: start it once the server listens.
    /// </summary>
    private void WaitUntilListening(int port)
    {
        var deadline = DateTime.UtcNow.AddSeconds(60);
        while (true)
        {
            try
            {
                using var client = new TcpClient();
                client.Connect(IPAddress.Loopback, port);
                return;
            }
            catch (SocketException) when (DateTime.UtcNow < deadline && !_server.HasExited)
            {
                Thread.Sleep(100);
            }
        }
    }

    internal static int FreePort()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    internal static void CopyDirectory(string source, string target)
    {
        foreach (var directory in Directory.GetDirectories(source, "*", SearchOption.AllDirectories))
            Directory.CreateDirectory(directory.Replace(source, target));
        Directory.CreateDirectory(target);
        foreach (var file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
            File.Copy(file, file.Replace(source, target));
    }
}
