/*
 * Template for building a container: CreateContainer makes a fresh builder, lets the subclass
 * register components into it, then returns the built result.
 */
namespace EasyStorage.Common.Infrastructure.DependencyInjection;

public abstract class EasyStorageContainerConfigurationBase
{
    public abstract void RegisterComponents(EasyStorageContainerBuilder.EasyStorageContainerBuilder containerBuilder);

    /// <summary>
    /// Each call starts from a new builder, so registrations never carry over between containers.
    /// </summary>
    public DependencyProviderService CreateContainer()
    {
        EasyStorageContainerBuilder.EasyStorageContainerBuilder builder = new EasyStorageContainerBuilder.EasyStorageContainerBuilder();
        RegisterComponents(builder);
        return builder.Build();
    }
}
