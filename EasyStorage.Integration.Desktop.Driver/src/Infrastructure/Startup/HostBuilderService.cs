/*
 * Builds the generic host for the driver. Its service registration step runs the driver's
 * container configuration, and its logging step sets up Serilog through the shared configuration
 * service, adding the global-context and exception-data enrichers. On Windows the host is also set
 * to run as a Windows service. The caller is responsible for building and running the returned
 * builder.
 */
using EasyStorage.Common.Infrastructure.DependencyInjection;
using EasyStorage.Common.Infrastructure.DependencyInjection.EasyStorageContainerBuilder;
using EasyStorage.Common.Infrastructure.Logger;
using EasyStorage.Integration.Desktop.Driver.Infrastructure.Logger;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Serilog;
using operatingSystem = EasyStorage.Common.Infrastructure.OperatingSystem.OperatingSystem;

namespace EasyStorage.Integration.Desktop.Driver.Infrastructure.Startup;

public class HostBuilderService
{
    public IHostBuilder GetApplication(string[] args)
    {
        var builder = Host.CreateDefaultBuilder(args)
            .UseDefaultServiceProvider(new EasyStorageServiceProviderOptions().Configure)
            .ConfigureServices((_, services) =>
            {
                var easyStorageContainerBuilder = new EasyStorageContainerBuilder(services);

                new DependencyInjection.EasyStorageContainerConfiguration().RegisterComponents(easyStorageContainerBuilder);
            })
            .UseSerilog((ctx, serviceProvider, loggerConfiguration) =>
            {
                var configurationService = serviceProvider.GetService<SerilogLoggerConfigurationService>()!;
                // The enricher is given the root service provider and creates its own scope for
                // each event, so it can read services that are registered later in startup.
                configurationService.InitializeIfNotInitialized(loggerConfiguration, enrichers: [new SerilogGlobalContextEnricher(serviceProvider), new ExceptionDataEnricher()]);
            }, false, true);

        // UseWindowsService is called only on Windows, so on other systems the host runs as an
        // ordinary console process.
        if (operatingSystem.IsWindows()) builder.UseWindowsService();

        return builder;
    }
}
