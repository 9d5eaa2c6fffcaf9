/*
 * Default configuration that adds no components before CreateContainer builds the container.
 */
namespace EasyStorage.Common.Infrastructure.DependencyInjection;

public class EasyStorageContainerConfiguration : EasyStorageContainerConfigurationBase
{
    public override void RegisterComponents(EasyStorageContainerBuilder.EasyStorageContainerBuilder containerBuilder)
    {
        
    }
}
