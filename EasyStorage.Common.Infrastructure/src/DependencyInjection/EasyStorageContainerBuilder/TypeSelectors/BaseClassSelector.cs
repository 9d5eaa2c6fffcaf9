/*
 * Selects types for assembly registration against a configured base type. A generic base defers
 * the check to IsSubclassOfGeneric; any other base uses IsAssignableFrom, which also accepts the
 * base type itself.
 */
using EasyStorage.Common.Infrastructure.Extensions;

namespace EasyStorage.Common.Infrastructure.DependencyInjection.EasyStorageContainerBuilder.TypeSelectors;

public class BaseClassSelector : EasyStorageContainerBuilder.ITypeSelector
{
    private readonly Type _baseClassType;
    
    public BaseClassSelector(Type baseClassType)
    {
        _baseClassType = baseClassType;
    }

    public bool IsMatchingType(Type type) => _baseClassType.IsGenericType 
        ? _baseClassType.IsSubclassOfGeneric(type) 
        : _baseClassType.IsAssignableFrom(type);
}
