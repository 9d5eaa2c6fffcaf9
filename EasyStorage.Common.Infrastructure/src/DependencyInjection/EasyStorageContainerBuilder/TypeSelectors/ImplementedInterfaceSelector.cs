/*
 * Selects types for assembly registration by whether they implement a configured interface; the
 * whole check is delegated to the IsImplementedBy extension.
 */
using EasyStorage.Common.Infrastructure.Extensions;

namespace EasyStorage.Common.Infrastructure.DependencyInjection.EasyStorageContainerBuilder.TypeSelectors;

public class ImplementedInterfaceSelector : EasyStorageContainerBuilder.ITypeSelector
{
    private readonly Type _implementedInterface;
    
    public ImplementedInterfaceSelector(Type implementedInterface)
    {
        _implementedInterface = implementedInterface;
    }
    
    public bool IsMatchingType(Type type) => _implementedInterface.IsImplementedBy(type);
}
