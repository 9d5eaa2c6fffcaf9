/*
 * CreateContainer makes a fresh builder, lets the subclass register components through
 * RegisterComponents, then builds with no custom registrations. Each call starts from a new
 * builder.
 */
namespace EasyStorage.Common.Infrastructure.DependencyInjection;

public abstract class EasyStorageContainerConfigurationBase
{
    public DependencyProviderService CreateContainer()
    {
        var containerBuilder = new EasyStorageContainerBuilder.EasyStorageContainerBuilder();
        RegisterComponents(containerBuilder);

        return containerBuilder.Build(customRegistrations: null);
    }

    public abstract void RegisterComponents(EasyStorageContainerBuilder.EasyStorageContainerBuilder containerBuilder);
}
