/*
 * Registers every service from this PcMarket worker's own assembly and then every service from the
 * shared integration assembly into one container builder, so that types from both resolve from the
 * same container.
 */
using EasyStorage.Common.Infrastructure.DependencyInjection;
using EasyStorage.Common.Infrastructure.DependencyInjection.EasyStorageContainerBuilder;

namespace EasyStorage.Integration.Desktop.Worker.PcMarket.Infrastructure.DependencyInjection;

public class EasyStorageContainerConfiguration : EasyStorageContainerConfigurationBase
{
    public override void RegisterComponents(EasyStorageContainerBuilder containerBuilder)
    {
        containerBuilder.RegisterServicesFromCurrentAssembly(this);
        containerBuilder.RegisterServicesFromAssembly<EasyStorage.Integration.Common.Infrastructure.DependencyInjection.EasyStorageContainerConfiguration>();
    }
}
