/*
 * Selects types for assembly registration by how their simple name ends, ignoring any generic
 * arity suffix.
 */
namespace EasyStorage.Common.Infrastructure.DependencyInjection.EasyStorageContainerBuilder.TypeSelectors;

public class TypeNameEndsWithSelector : EasyStorageContainerBuilder.ITypeSelector
{
    private readonly string _name;
    
    public TypeNameEndsWithSelector(string name)
    {
        _name = name;
    }

    public bool IsMatchingType(Type type) 
    {
        // Example: CommandHandlerService`1 has its backtick at index 21, so it is cut to
        // CommandHandlerService, which ends with Service; a name without a backtick is used whole.
        var n = type.Name.IndexOf("`", StringComparison.InvariantCulture);
        return ((n == -1) ? type.Name : type.Name.Substring(0, n)).EndsWith(_name);
    }
}
