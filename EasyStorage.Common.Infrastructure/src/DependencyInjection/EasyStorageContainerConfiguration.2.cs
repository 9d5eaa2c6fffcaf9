/*
 * Concrete configuration whose RegisterComponents adds nothing, so CreateContainer builds the
 * builder's defaults only.
 */
using EasyStorage.Common.Infrastructure.DependencyInjection.EasyStorageContainerBuilder;

namespace EasyStorage.Common.Infrastructure.DependencyInjection;

public class EasyStorageContainerConfiguration : EasyStorageContainerConfigurationBase
{
    public override void RegisterComponents(EasyStorageContainerBuilder.EasyStorageContainerBuilder containerBuilder)
    {
        // none at the moment
    }
}
