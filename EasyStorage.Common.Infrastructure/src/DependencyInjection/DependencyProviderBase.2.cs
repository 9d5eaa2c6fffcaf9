/*
 * Resolves services from a provider that subclasses supply, and opens request scopes that carry
 * over data from root-level instances. CreateRequestScope creates a scope. For each type the
 * container builder lists as instance-per-root-scope, it resolves the root instance and hands it
 * to the scope's own instance through SetInstanceData.
 */
using EasyStorage.Common.Infrastructure.DependencyInjection.EasyStorageContainerBuilder;
using Microsoft.Extensions.DependencyInjection;
using System;

namespace EasyStorage.Common.Infrastructure.DependencyInjection;

public abstract class DependencyProviderBase
{
    public abstract IServiceProvider GetServiceProvider();

    /// <summary>
    /// GetService returns null rather than throwing when T is not registered.
    /// </summary>
    public T Get<T>() => GetServiceProvider().GetService<T>();

    public object Get(Type type) => GetServiceProvider().GetService(type);

    /// <summary>
    /// ActivatorUtilities builds the type even if it is not registered. The given arguments fill
    /// matching constructor parameters, and the provider supplies the rest.
    /// </summary>
    public object GetWithParameters(Type type, object[] constructorParameters)
          => ActivatorUtilities.CreateInstance(GetServiceProvider(), type, constructorParameters);

    public T GetWithParameters<T>(object[] constructorParameters)
        => ActivatorUtilities.CreateInstance<T>(GetServiceProvider(), constructorParameters);

    public DependencyProviderServiceScope CreateRequestScope()
    {
        IServiceScope scope = GetServiceProvider().CreateScope();
        DependencyProviderServiceScope result = new DependencyProviderServiceScope(scope);

        Type[] rootScopeTypes = EasyStorageContainerBuilder.EasyStorageContainerBuilder.GetInstancePerRootScopeTypes();

        foreach(Type type in rootScopeTypes)
        {
            object service;

            // A type that throws InvalidOperationException on resolution is skipped, so one bad
            // type does not stop the scope from being created.
            try
            {
                service = Get(type);
            }
            catch(InvalidOperationException)
            {
                continue;
            }

            if(service is not EasyStorageContainerBuilder.EasyStorageContainerBuilder.IInstancePerRootScope)
                continue;

            EasyStorageContainerBuilder.EasyStorageContainerBuilder.IInstancePerRootScope serviceInstanceData =
                (EasyStorageContainerBuilder.EasyStorageContainerBuilder.IInstancePerRootScope)
                service;

            // Data is copied only when the scope's instance also implements the interface.
            if(result.Get(type) is EasyStorageContainerBuilder.EasyStorageContainerBuilder.IInstancePerRootScope
                scopedServiceInstanceData)
                scopedServiceInstanceData.SetInstanceData(serviceInstanceData);
        }

        return result;
    }
}
