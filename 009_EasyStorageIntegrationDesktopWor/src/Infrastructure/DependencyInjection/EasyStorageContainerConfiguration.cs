using EasyStorage.Common.Infrastructure.DependencyInjection;
using EasyStorage.Common.Infrastructure.DependencyInjection.EasyStorageContainerBuilder;
using EasyStorage.Common.Infrastructure.Logger;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;

namespace EasyStorage.Integration.Desktop.Worker.Navireo.Infrastructure.DependencyInjection;

public class EasyStorageContainerConfiguration : EasyStorageContainerConfigurationBase
{
    public override void RegisterComponents(EasyStorageContainerBuilder containerBuilder)
    {
        containerBuilder.RegisterServicesFromCurrentAssembly(this);
        containerBuilder.RegisterServicesFromAssembly<EasyStorage.Integration.Common.Infrastructure.DependencyInjection.EasyStorageContainerConfiguration>();

        // The Sfera session and the COM scopes log through ILoggerService<T>; a worker keeps no log of its own.
        containerBuilder.RegisterSingletonCustom<ILoggerFactory>(_ => NullLoggerFactory.Instance);
        containerBuilder.RegisterGenericTransient(typeof(ILoggerService<>), typeof(LoggerServiceCommonImplementationService<>));
    }
}
