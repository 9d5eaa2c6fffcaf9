/*
 * Sets up the driver's dependency container by scanning this assembly and two shared assemblies
 * for services. It then reads two JSON files from the installed driver directory and binds option
 * sections from them. It also registers single shared instances of the caches and the driver's
 * global state, plus a few library services added by hand. RegisterComponents is called once per
 * host build from HostBuilderService, so every singleton created here lives for the whole process.
 */
using EasyStorage.Common.Infrastructure.Cache;
using EasyStorage.Common.Infrastructure.Configuration;
using EasyStorage.Common.Infrastructure.DependencyInjection;
using EasyStorage.Common.Infrastructure.DependencyInjection.EasyStorageContainerBuilder;
using EasyStorage.Common.Infrastructure.Environment;
using EasyStorage.Common.Infrastructure.Logger;
using EasyStorage.Integration.Desktop.Driver.Infrastructure.Configuration;
using EasyStorage.Integration.Desktop.Driver.Infrastructure.GlobalState;
using EasyStorage.Integration.Desktop.Driver.Services.Configuration;
using Microsoft.Extensions.Caching.Memory;

namespace EasyStorage.Integration.Desktop.Driver.Infrastructure.DependencyInjection;

public class EasyStorageContainerConfiguration : EasyStorageContainerConfigurationBase
{
    public override void RegisterComponents(EasyStorageContainerBuilder containerBuilder)
    {
        containerBuilder.RegisterServicesFromCurrentAssembly(this);
        containerBuilder.RegisterServicesFromAssembly<EasyStorage.Common.Infrastructure.DependencyInjection.EasyStorageContainerConfiguration>();
        containerBuilder.RegisterServicesFromAssembly<EasyStorage.Integration.Common.Infrastructure.DependencyInjection.EasyStorageContainerConfiguration>();

        // The startup settings and the instance settings are built as two separate configurations,
        // so each options section can only be bound from the file that holds it.
        var startupConfiguration = new ConfigurationBuilderService()
            .AddConfigurationFile(ConfigurationConsts.SettingsFileName, FileSystemConfigurationService.GetInstalledDriverDirectory())
            .Build();
        var driverConfiguration = new ConfigurationBuilderService()
            .AddConfigurationFile(ConfigurationConsts.InstanceSettingsFileName, FileSystemConfigurationService.GetInstalledDriverDirectory())
            .Build();

        // Logging, Workers and Environment sections come only from the startup settings file.
        containerBuilder.RegisterOptions<LoggingOptions>(startupConfiguration, "Logging");
        containerBuilder.RegisterOptions<WorkersOptions>(startupConfiguration, "Workers");
        containerBuilder.RegisterOptions<EnvironmentOptions>(startupConfiguration, "Environment");

        // The Instance section comes only from the instance settings file, which gives the server
        // address and the integration list used at start.
        containerBuilder.RegisterOptions<InstanceOptions>(driverConfiguration, "Instance");

        // The plain cache and the leased-object cache each wrap their own MemoryCache, so entries
        // stored in one are never seen by the other.
        containerBuilder.RegisterSingleton(new EasyStorageMemoryCache(new MemoryCache(new MemoryCacheOptions())));
        containerBuilder.RegisterSingleton(new EasyStorageLeasedObjectCache(new EasyStorageMemoryCache(new MemoryCache(new MemoryCacheOptions()))));
        // One GlobalState instance is shared by every consumer, which lets StartCommandService
        // store server settings and the log enricher read them back later.
        containerBuilder.RegisterSingleton(new GlobalState.GlobalState());

        containerBuilder.RegisterSingleton<SerilogLoggerConfigurationService>();
        containerBuilder.RegisterTransient<EasyStorage.Common.Infrastructure.HttpClient.HttpClientServiceFactory>();
        containerBuilder.RegisterTransient<EasyStorage.Common.Infrastructure.Update.UpdateFileProvider.UriFileProviderService>();
        containerBuilder.RegisterTransient<EasyStorage.Common.Infrastructure.Update.AppUpdateDownloadService>();
        containerBuilder.RegisterTransient<EasyStorage.Common.Infrastructure.BusinessErrors.EmptyBusinessErrorHandler>();
    }
}
