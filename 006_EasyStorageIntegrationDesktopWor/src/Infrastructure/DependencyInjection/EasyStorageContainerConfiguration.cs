using EasyStorage.Common.Infrastructure.DependencyInjection;
using EasyStorage.Common.Infrastructure.DependencyInjection.EasyStorageContainerBuilder;
using EasyStorage.Common.Infrastructure.Logger;
using Microsoft.Extensions.Logging;

namespace EasyStorage.Integration.Desktop.Worker.Subiekt.Infrastructure.DependencyInjection;

public class EasyStorageContainerConfiguration : EasyStorageContainerConfigurationBase
{
    public override void RegisterComponents(EasyStorageContainerBuilder containerBuilder)
    {
        containerBuilder.RegisterServicesFromCurrentAssembly(this);
        containerBuilder.RegisterServicesFromAssembly<EasyStorage.Integration.Common.Infrastructure.DependencyInjection.EasyStorageContainerConfiguration>();

        // The worker's log goes to its standard error, which the driver's output takes in.
        containerBuilder.RegisterSingleton<ILoggerFactory>(LoggerFactory.Create(logging => logging.AddConsole(console => console.LogToStandardErrorThreshold = LogLevel.Trace)));
        containerBuilder.RegisterGenericTransient(typeof(ILoggerService<>), typeof(LoggerServiceCommonImplementationService<>));
    }
}
