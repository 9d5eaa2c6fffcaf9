/*
 * Resolves services from a provider that subclasses supply, creates objects with extra constructor
 * arguments, and opens request scopes. When a scope opens, each type from
 * GetInstancePerRootScopeTypes is resolved from the base provider. If both that instance and the
 * scope's own instance implement IInstancePerRootScope, the scope's instance receives the base
 * instance through SetInstanceData.
 */
namespace EasyStorage.Common.Infrastructure.DependencyInjection;

using Microsoft.Extensions.DependencyInjection;
using System;

public abstract class DependencyProviderBase
{
    public abstract IServiceProvider GetServiceProvider();

    /// <summary>
    /// GetService returns null for an unregistered type instead of throwing.
    /// </summary>
    public T Get<T>() => GetServiceProvider().GetService<T>();

    public object Get(Type type) => GetServiceProvider().GetService(type);

    /// <summary>
    /// ActivatorUtilities matches the given objects to constructor parameters and resolves the rest
    /// from the provider.
    /// </summary>
    public object GetWithParameters(Type type, object[] constructorParameters) =>
        ActivatorUtilities.CreateInstance(GetServiceProvider(), type, constructorParameters);

    public T GetWithParameters<T>(object[] constructorParameters) =>
        ActivatorUtilities.CreateInstance<T>(GetServiceProvider(), constructorParameters);

    public DependencyProviderServiceScope CreateRequestScope()
    {
        var rootScope = GetServiceProvider().CreateScope();
        var requestScope = new DependencyProviderServiceScope(rootScope);

        foreach (var typeName in Infrastructure.DependencyInjection.EasyStorageContainerBuilder.EasyStorageContainerBuilder.GetInstancePerRootScopeTypes())
        {
            object instancePerRequestInstance;
            try
            {
                instancePerRequestInstance = Get(typeName);
            }
            catch (InvalidOperationException)
            {
                // Types whose resolution throws InvalidOperationException are skipped, while other
                // exceptions propagate.
                continue;
            }

            if (instancePerRequestInstance is EasyStorageContainerBuilder.EasyStorageContainerBuilder.IInstancePerRootScope instancePerRootProviderValue)
            {
                if (requestScope.Get(typeName) is EasyStorageContainerBuilder.EasyStorageContainerBuilder.IInstancePerRootScope instancePerRootProviderRequestValue)
                {
                    instancePerRootProviderRequestValue.SetInstanceData(instancePerRootProviderValue);
                }
            }
        }

        return requestScope;
    }
}
