/*
 * Hosted service that drives startup. It collects the enabled integration IDs from the instance
 * options and fetches their settings from the server, storing the result in the shared
 * GlobalState. Next it runs an update check, starts a background loop that keeps checking for
 * updates, and connects the client and admin JSON-RPC services. The order matters: settings are
 * stored before anything that reads them runs. If no integration is enabled, none of these steps
 * run, but the host keeps running.
 */
using EasyStorage.Common.Infrastructure.AppVersion;
using EasyStorage.Common.Infrastructure.Logger;
using EasyStorage.Integration.Desktop.Driver.Infrastructure.Configuration;
using EasyStorage.Integration.Desktop.Driver.Infrastructure.GlobalState;
using EasyStorage.Integration.Desktop.Driver.Services.ConnectionWithServer.Admin;
using EasyStorage.Integration.Desktop.Driver.Services.ConnectionWithServer.Client;
using EasyStorage.Integration.Desktop.Driver.Services.GracefulExit;
using EasyStorage.Integration.Desktop.Driver.Services.Integration;
using EasyStorage.Integration.Desktop.Driver.Services.Update;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Options;

namespace EasyStorage.Integration.Desktop.Driver.Services.CommandLine;

public class StartCommandService : IHostedService
{
    private readonly IntegrationDriverWebClientService _integrationDriverWebClientService;
    private readonly IntegrationDriverWebAdminService _integrationDriverWebAdminService;
    private readonly IntegrationSettingsService _integrationSettingsService;
    private readonly GlobalState _globalState;
    private readonly IOptions<InstanceOptions> _instanceOptions;
    private readonly UpdateToNewVersionService _updateToNewVersionService;
    private readonly ILoggerService<StartCommandService> _loggerService;
    private readonly GracefulExitService _gracefulExitService;
    private readonly AppVersionService _appVersionService;

    public StartCommandService(IntegrationDriverWebClientService integrationDriverWebClientService,
        IntegrationDriverWebAdminService integrationDriverWebAdminService, IntegrationSettingsService integrationSettingsService,
        GlobalState globalState, IOptions<InstanceOptions> instanceOptions,
        UpdateToNewVersionService updateToNewVersionService, ILoggerService<StartCommandService> loggerService,
        GracefulExitService gracefulExitService, AppVersionService appVersionService)
    {
        _integrationDriverWebClientService = integrationDriverWebClientService;
        _integrationDriverWebAdminService = integrationDriverWebAdminService;
        _integrationSettingsService = integrationSettingsService;
        _globalState = globalState;
        _instanceOptions = instanceOptions;
        _updateToNewVersionService = updateToNewVersionService;
        _loggerService = loggerService;
        _gracefulExitService = gracefulExitService;
        _appVersionService = appVersionService;
    }

    /// <summary>
    /// Blocks until the host shuts down; StartAsync is called by the host itself as part of
    /// RunAsync.
    /// </summary>
    public async Task Run(IHost host)
    {
        await host.RunAsync();
    }

    /// <summary>
    /// The client connection is started and awaited before the admin connection begins.
    /// </summary>
    private async Task ConnectJsonRpcClients()
    {
        await _integrationDriverWebClientService.Start();
        await _integrationDriverWebAdminService.Start();
    }

    /// <summary>
    /// The settings returned by the server overwrite whatever GlobalState held before, and from
    /// then on the log enricher can read the tenant name from them.
    /// </summary>
    private async Task GetIntegrationSettings(List<Guid> integrationIds)
    {
        _loggerService.CreateEvent($"Integration workers driver version {_appVersionService.GetVersion().ShortVersion} started...").LogInfo();
        _loggerService.CreateEvent($"Getting configuration from server {_instanceOptions.Value.WebClientUrl}...").LogInfo();

        var integrationSettings = await _integrationSettingsService.GetIntegrationSettingsFromWeb(integrationIds);
        _globalState.SetIntegrationSettingsFromServer(integrationSettings);
    }

    /// <summary>
    /// An update needed right now is applied before the server connections are opened; after that,
    /// checking continues in the background.
    /// </summary>
    private async Task ConfigureAutomaticUpdate()
    {
        await _updateToNewVersionService.UpdateIfNeeded();
        // The started task is not awaited, so StartAsync moves on at once; the token passed to
        // StartNew only stops the task from starting if it is already cancelled.
        Task.Factory.StartNew(_updateToNewVersionService.CheckAppUpdate, _gracefulExitService.GetCancellationToken(), TaskCreationOptions.LongRunning, TaskScheduler.Default);
    }

    public async Task StartAsync(CancellationToken cancellationToken)
    {
        // Only entries whose Disabled is exactly true are dropped; for example, A (null), B (true)
        // and C (false) give the list [A, C].
        var connectionIds = _instanceOptions.Value.Integrations.Where(i => i.Disabled != true).Select(i => i.Id).ToList();
        if (connectionIds.Any())
        {
            try
            {
                await GetIntegrationSettings(connectionIds);
                await ConfigureAutomaticUpdate();
                _loggerService.CreateEvent($"Connecting to server...").LogInfo();
                await ConnectJsonRpcClients();
                _loggerService.CreateEvent($"All started").LogInfo();
            }
            catch (Exception e)
            {
                _loggerService.CreateEvent($"Error during starting driver").AddException(e).LogError();
                // The exception is logged and then rethrown, so the host's start fails instead of
                // running with partial setup.
                throw;
            }
        }
    }

    /// <summary>
    /// Only writes a log entry; the connections and the update loop are not stopped here.
    /// </summary>
    public Task StopAsync(CancellationToken cancellationToken)
    {
        _loggerService.CreateEvent($"Application stop async").LogInfo();
        return Task.CompletedTask;
    }
}
