/*
 * Runs integration commands for an RPC client by starting the worker executable for the
 * integration's type as a child process and passing its one-line answer back, and also reports
 * client details and disables integrations. ProcessMessage looks up the integration in the shared
 * GlobalState configuration and sets the log level. It then opens a logging scope keyed by a new
 * correlation id and hands off to ProcessMessageInternal. That method starts the worker with two
 * anonymous pipes, writes the command arguments JSON and reads one line back. Success and failure
 * both come back as serialized DriverResponseMessage JSON, failures through FormatErrorMessage.
 * DisableIntegration rewrites the installed instance settings file and then ends the process.
 */
using System.Diagnostics;
using System.IO.Pipes;
using EasyStorage.Common.Infrastructure.Application;
using EasyStorage.Common.Infrastructure.AppVersion;
using EasyStorage.Common.Infrastructure.Json;
using EasyStorage.Common.Infrastructure.Logger;
using EasyStorage.Integration.Desktop.Driver.Infrastructure.Configuration;
using EasyStorage.Integration.Desktop.Driver.Infrastructure.GlobalState;
using EasyStorage.Integration.Desktop.Driver.Messages.Messages;
using EasyStorage.Integration.Desktop.Driver.Messages.ServerContact;
using EasyStorage.Integration.Desktop.Driver.Services.Configuration;
using EasyStorage.Integration.Desktop.Driver.Services.Update;
using EasyStorage.Integration.Desktop.Driver.Services.Workers;
using EasyStorage.Web.Api.Integration.Modules.Integration.Integration;
using Microsoft.Extensions.Options;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Serilog;
using static EasyStorage.Web.Api.Integration.Modules.Integration.Integration.GetIntegrationSettingsRequest;
using operatingSystem = EasyStorage.Common.Infrastructure.OperatingSystem.OperatingSystem;

namespace EasyStorage.Integration.Desktop.Driver.Services.Rpc;

public class IntegrationDriverClientService : IIntegrationDriverClientContract
{
    /// <summary>
    /// Holds the integrations configuration and tenant that all three public methods read.
    /// </summary>
    private readonly GlobalState _globalState;
    private readonly WorkerDirectoryService _workerDirectoryService;
    private readonly ILoggerService<IntegrationDriverClientService> _loggerService;
    private readonly IOptions<WorkersOptions> _workerOptions;
    private readonly IOptions<InstanceOptions> _instanceOptions;
    private readonly SerilogLoggerConfigurationService _loggerConfigurationService;
    private readonly AppVersionService _appVersionService;
    private readonly UpdateToNewVersionWorkersService _updateToNewVersionWorkersService;
    private readonly DefaultJsonService _jsonService;

    public IntegrationDriverClientService(
        GlobalState globalState,
        WorkerDirectoryService workerDirectoryService,
        ILoggerService<IntegrationDriverClientService> loggerService,
        IOptions<WorkersOptions> workerOptions,
        IOptions<InstanceOptions> instanceOptions,
        SerilogLoggerConfigurationService loggerConfigurationService,
        AppVersionService appVersionService,
        UpdateToNewVersionWorkersService updateToNewVersionWorkersService,
        DefaultJsonService jsonService)
    {
        _globalState = globalState;
        _workerDirectoryService = workerDirectoryService;
        _loggerService = loggerService;
        _workerOptions = workerOptions;
        _instanceOptions = instanceOptions;
        _loggerConfigurationService = loggerConfigurationService;
        _appVersionService = appVersionService;
        _updateToNewVersionWorkersService = updateToNewVersionWorkersService;
        _jsonService = jsonService;
    }

    /// <summary>
    /// Never returns a failure as an exception: an unknown IntegrationId, and anything thrown while
    /// running the worker, become a Success = false JSON string.
    /// </summary>
    public async Task<string> ProcessMessage(WorkerRequestMessage request)
    {
        var integration = _globalState.IntegrationsConfiguration
            .IntegrationSettingsModels.FirstOrDefault(i => i.Id == request.IntegrationId);
        if (integration == null)
            return FormatErrorMessage(new Exception($"Integration {request.IntegrationId} not found"));
        // A random GUID, a space, then the integration type. It is passed to the worker as its
        // first argument and tagged onto every log event inside the scope below.
        var operationCorrelationId = $"{Guid.NewGuid()} {integration.Type}";
        _loggerConfigurationService.ChangeLogLevel(request.LogLevel, null);

        // The scope is disposed only after the awaited result, so all logging in
        // ProcessMessageInternal carries the correlation id.
        using (new LoggerContextScope()
                   .SetProperty(new LoggerContextProperty("OperationCorrelationId", operationCorrelationId)))
        {
            return await ProcessMessageInternal(request, integration, operationCorrelationId);
        }
    }

    /// <summary>
    /// Builds one IntegrationModel per configured integration. DriverVersion is the same driver
    /// version for every entry. WorkerVersion is read from each integration's installed
    /// version.json, one after another, and is null when no worker directory exists.
    /// </summary>
    public async Task<ClientDetailsModel> GetClientDetails()
    {
        var clientDetails = new ClientDetailsModel
        {
            Tenant = new ClientDetailsModel.TenantModel
            {
                Id = _globalState.IntegrationsConfiguration.Tenant.Id, Name = _globalState.IntegrationsConfiguration.Tenant.Name
            },
            Integrations = new List<ClientDetailsModel.IntegrationModel>()
        };
        foreach (var integrationSettingsModel in _globalState.IntegrationsConfiguration.IntegrationSettingsModels)
            clientDetails.Integrations.Add(new ClientDetailsModel.IntegrationModel
            {
                Id = integrationSettingsModel.Id,
                Name = integrationSettingsModel.Name,
                Type = integrationSettingsModel.Type,
                Reference = integrationSettingsModel.Reference,
                DriverVersion = _appVersionService.GetVersion(),
                WorkerVersion = await _updateToNewVersionWorkersService.GetLatestWorkerVersion(integrationSettingsModel)
            });

        return clientDetails;
    }

    /// <summary>
    /// Changes the file only when Instance.Integrations is an array holding an entry whose Id
    /// equals the request's id. Otherwise the file is left alone, the process keeps running and an
    /// empty response is still returned.
    /// </summary>
    public Task<DisableIntegrationResponseMessage> DisableIntegration(
        DisableIntegrationRequestMessage request)
    {
        var instanceSettingsFile =
            Path.Combine(FileSystemConfigurationService.GetInstalledDriverDirectory(),
                "instance.settings.integration.desktop.driver.json");
        var json = JObject.Parse(File.ReadAllText(instanceSettingsFile));

        if (json["Instance"]?["Integrations"] is JArray integrations)
        {
            var integration =
                integrations.FirstOrDefault(i => Guid.Parse(i["Id"].ToString()) == request.IntegrationId);
            if (integration != null)
            {
                integration["Disabled"] = true;
                File.WriteAllText(instanceSettingsFile, json.ToString(Formatting.Indented));
                // This task is not awaited, so the response is returned at once and the process
                // exits with code 0 about one second later.
                Task.Run(async () =>
                {
                    await Task.Delay(1000);
                    System.Environment.Exit(0);
                });
            }
        }

        return Task.FromResult(new DisableIntegrationResponseMessage());
    }

    /// <summary>
    /// Returns the worker's output line only when the worker exits with code 0. A non-zero exit
    /// code discards that line and returns an error naming the code.
    /// </summary>
    private async Task<string> ProcessMessageInternal(WorkerRequestMessage request,
        GetIntegrationSettingsResponse.IntegrationSettingsModel integration,
        string operationCorrelationId)
    {
        var instanceName = _instanceOptions.Value.InstanceName;
        var tenantName = _globalState.IntegrationsConfiguration.Tenant.Name;

        _loggerService.CreateEvent($"Received request {request.MessageCommand}").LogInfo();

        // A non-blank DevDirectoryOverride replaces the per-type worker directory for every
        // integration type.
        var workerPath = !string.IsNullOrWhiteSpace(_workerOptions.Value.DevDirectoryOverride)
            ? _workerOptions.Value.DevDirectoryOverride
            : _workerDirectoryService.GetLatestWorkerDirectoryPathForIntegrationType(integration.Type);

        Process? process = null;

        try
        {
            // The pipes are named from the driver's side: the driver reads from readerPipe (the
            // worker writes to it) and writes to writerPipe. Both handles are inheritable so the
            // child process can open them.
            await using var readerPipe = new AnonymousPipeServerStream(PipeDirection.In, HandleInheritability.Inheritable);
            await using var writerPipe = new AnonymousPipeServerStream(PipeDirection.Out, HandleInheritability.Inheritable);

            var startInfo = new ProcessStartInfo();
            // First throws when no worker application matches the type. The catch below turns that
            // into an error response.
            var workerApp = Applications.AllApplications.OfType<ApplicationIntegraionDesktopWorker>()
                .First(a => a.IntegrationType == integration.Type);

            // For example, a worker whose Name is "x" gives "easystorage.x.exe" on Windows and
            // "easystorage.x" elsewhere.
            var fileName = "easystorage." + workerApp.Name + (operatingSystem.IsWindows() ? ".exe" : string.Empty);
            startInfo.FileName = Path.Combine(workerPath, fileName);

            // The worker gets positional arguments in this order: correlation id, instance name,
            // tenant name, command, the literal "pipe", the handle it writes to, then the handle
            // it reads from.
            startInfo.ArgumentList.Add(operationCorrelationId ?? string.Empty);
            startInfo.ArgumentList.Add(instanceName ?? string.Empty);
            startInfo.ArgumentList.Add(tenantName ?? string.Empty);
            startInfo.ArgumentList.Add($"{request.MessageCommand}");
            startInfo.ArgumentList.Add("pipe");
            startInfo.ArgumentList.Add(readerPipe.GetClientHandleAsString());
            startInfo.ArgumentList.Add(writerPipe.GetClientHandleAsString());

            _loggerService.CreateEvent($"Starting file {startInfo.FileName}, args {string.Join(" ", startInfo.ArgumentList)}")
                .LogInfo();

            _loggerService.CreateEvent($"Command arguments Json {request.MessageCommandArgumentSettingsJson}")
                .LogDebug();

            process = Process.Start(startInfo);
            if (process == null) throw new Exception("File not started");

            // The child holds its own copies of the client handles. Releasing the driver's copies
            // lets the read end reach end-of-stream once the worker closes its side or exits,
            // instead of waiting forever.
            readerPipe.DisposeLocalCopyOfClientHandle();
            writerPipe.DisposeLocalCopyOfClientHandle();

            // AutoFlush pushes the arguments line to the worker as soon as it is written.
            await using var writer = new StreamWriter(writerPipe) { AutoFlush = true };
            await writer.WriteLineAsync(request.MessageCommandArgumentSettingsJson);

            using (var reader = new StreamReader(readerPipe))
            {
                // Only the first line is read. It is null if the worker closes its pipe without
                // writing, and the success response then carries null Data.
                var processResponseData = await reader.ReadLineAsync();
                await process.WaitForExitAsync();

                if (process.ExitCode == 0)
                    return _jsonService.Serialize(new DriverResponseMessage
                    {
                        Success = true,
                        Data = processResponseData
                    });

                return FormatErrorMessage(new Exception("Worker exit code: " + process.ExitCode));
            }
        }
        catch (Exception e)
        {
            // Covers start failures, a missing worker application and pipe errors alike. The pipes
            // are disposed by their await using declarations before this runs.
            return FormatErrorMessage(e);
        }
        finally
        {
            process?.Dispose();
        }
    }

    /// <summary>
    /// Logs the full exception at Error level, but the returned JSON carries only its message.
    /// </summary>
    private string FormatErrorMessage(Exception exception)
    {
        _loggerService.CreateEvent($"{exception.Message}").AddException(exception).LogError();
        return _jsonService.Serialize(new DriverResponseMessage
        {
            Success = false,
            Message = exception.Message
        });
    }
}
