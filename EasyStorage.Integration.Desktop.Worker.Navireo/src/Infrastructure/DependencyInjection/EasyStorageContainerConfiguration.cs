/*
 * Registers the services of this Navireo worker assembly, then those of the integration common
 * assembly, located through its container configuration type, and then worker logging, which sends
 * ILoggerService output to standard error.
 */
using EasyStorage.Common.Infrastructure.DependencyInjection;
using EasyStorage.Common.Infrastructure.DependencyInjection.EasyStorageContainerBuilder;
using EasyStorage.Integration.Desktop.Worker.Common.Infrastructure;

namespace EasyStorage.Integration.Desktop.Worker.Navireo.Infrastructure.DependencyInjection;

public class EasyStorageContainerConfiguration : EasyStorageContainerConfigurationBase
{
    public override void RegisterComponents(EasyStorageContainerBuilder containerBuilder)
    {
        containerBuilder.RegisterServicesFromCurrentAssembly(this);
        containerBuilder.RegisterServicesFromAssembly<EasyStorage.Integration.Common.Infrastructure.DependencyInjection.EasyStorageContainerConfiguration>();
        containerBuilder.RegisterWorkerLogging();
    }
}
