/*
 * Supplies the integration layer's container configuration. Its RegisterComponents override has an
 * empty body, so it adds nothing to the builder it receives.
 */
using EasyStorage.Common.Infrastructure.DependencyInjection.EasyStorageContainerBuilder;
using EasyStorage.Common.Infrastructure.DependencyInjection;

namespace EasyStorage.Integration.Common.Infrastructure.DependencyInjection
{
    public class EasyStorageContainerConfiguration : EasyStorageContainerConfigurationBase
    {
        public override void RegisterComponents(EasyStorageContainerBuilder containerBuilder)
        {
        }
    }
}
