/*
 * Serilog enricher that adds the instance name, the tenant name and the build version to every log
 * event. For each event it opens a new dependency scope, resolves options, global state and the
 * version service, and reads the values from them. Because AddPropertyIfAbsent is used, a property
 * already set on an event is left as it is.
 */
using EasyStorage.Common.Infrastructure.AppVersion;
using EasyStorage.Common.Infrastructure.DependencyInjection;
using EasyStorage.Integration.Desktop.Driver.Infrastructure.Configuration;
using EasyStorage.Integration.Desktop.Driver.Infrastructure.GlobalState;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using Serilog.Core;
using Serilog.Events;

namespace EasyStorage.Integration.Desktop.Driver.Infrastructure.Logger;

public class SerilogGlobalContextEnricher : ILogEventEnricher
{
    private readonly IServiceProvider _serviceProvider;

    public SerilogGlobalContextEnricher(IServiceProvider serviceProvider)
    {
        _serviceProvider = serviceProvider;
    }

    public void Enrich(LogEvent logEvent, ILogEventPropertyFactory propertyFactory)
    {
        try
        {
            // The scope is created per event and disposed when Enrich returns, so scoped services
            // resolved here do not outlive a single log write.
            using var requestScope = _serviceProvider.GetService<DependencyProviderService>()!.CreateRequestScope();
            var instanceOptions = requestScope.Get<IOptions<InstanceOptions>>();
            var globalState = requestScope.Get<GlobalState.GlobalState>();
            logEvent.AddPropertyIfAbsent(propertyFactory.CreateProperty("InstanceIdentifier", instanceOptions.Value.InstanceName));
            // Tenant is written as null until server settings have been stored in GlobalState, so
            // early startup logs carry no tenant value.
            logEvent.AddPropertyIfAbsent(propertyFactory.CreateProperty("TenantName", globalState.IntegrationsConfiguration?.Tenant));
            var appVersionService = requestScope.Get<AppVersionService>();
            logEvent.AddPropertyIfAbsent(propertyFactory.CreateProperty("Build", appVersionService.GetVersion().InformationalVersion));
        }
        catch
        {
            // ignored
        }
    }
}
