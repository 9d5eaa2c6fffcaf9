/*
 * Derives the URL routes for a request type from its full type name and an optional attribute,
 * then caches the result per normalized name. Handler-area segments are removed, and the segments
 * after "Modules" become the path. The attribute can add a "module/request" route or replace the
 * derived route entirely.
 */
using System.Collections.Concurrent;
using System.Reflection;
using EasyStorage.Common.Infrastructure.Extensions;

namespace EasyStorage.Common.Infrastructure.Api;

/// <summary>
/// Route and access metadata placed on a request type; GenerateRequestUrls reads only ModuleName,
/// RequestName and RegisterOnlyCustomName from it.
/// </summary>
public class EasyStorageApiRequestAttribute : Attribute
{
    public string ModuleName { get; }
    public string RequestName { get; }
    public bool AllowAnonymous { get; }
    public string AllowRoles { get; }
    public string Description { get; }
    public bool RegisterOnlyCustomName { get; }
    public bool Obsolete { get; }
    public string Summary { get; }
    public bool CreateUpdatedEvent { get; }

    public EasyStorageApiRequestAttribute(string moduleName = null, string requestName = null, bool allowAnonymous = false, string allowRoles = null, string summary = null, string description = null, bool registerOnlyCustomName = false, bool obsolete = false, bool createUpdatedEvent = true)
    {
        ModuleName = moduleName;
        RequestName = requestName;
        AllowAnonymous = allowAnonymous;
        AllowRoles = allowRoles;
        Summary = summary;
        Description = description;
        RegisterOnlyCustomName = registerOnlyCustomName;
        Obsolete = obsolete;
        CreateUpdatedEvent = createUpdatedEvent;
    }
}

public static class EasyStorageApiRequestService
{
    /// <summary>
    /// Maps a stripped type name to its route list, guarded by Lock; entries are never removed or
    /// replaced.
    /// </summary>
    private static readonly Dictionary<string, List<string>> RequestNameCache = new ();
    private static readonly object Lock = new object ();

    /// <summary>
    /// Order matters: "Handlers.ApiExternal" must be removed before "Handlers.Api", otherwise the
    /// shorter token strips it first and leaves "External" in the name.
    /// </summary>
    private static readonly List<string> IgnoredTokens =
    new List<string>
    {
        "Handlers.Web", "Handlers.Mobile", "Handlers.Integration", "Handlers.ApiExternal", "Handlers.Api",
    };

    public static List<string> GenerateRequestUrls<T>()
    {
        return GenerateRequestUrls(typeof(T));
    }
    
    public static List<string> GenerateRequestUrls(Type type)
    {
        var namespaceName = type.FullName;
        if (string.IsNullOrWhiteSpace(namespaceName))
        {
            return new List<string>();
        }

        foreach (var ignoredToken in IgnoredTokens)
        {
            namespaceName = namespaceName.Replace(ignoredToken, string.Empty);
        }

        // The lock covers only the lookup and the insert, so two threads can build the same routes
        // at once and the first to insert wins. Callers share the cached list instances.
        lock (Lock)
        {
            if (RequestNameCache.TryGetValue(namespaceName, out var cachedResult))
            {
                return cachedResult;
            }
        }
            
        var result = new List<string>();
        var namespaceNameTokens = namespaceName.SplitByChar('.').Where(t => !string.IsNullOrWhiteSpace(t)).ToList();
        // IndexOf returns -1 when there is no "Modules" segment, so Skip(0) keeps every segment.
        // For example, "Shop.Modules.Stock.Handlers.Web.GetItems" becomes the tokens Shop,
        // Modules, Stock and GetItems, which gives the route "Stock/GetItems".
        var notEmptyModulesIndex = namespaceNameTokens.IndexOf("Modules");
        var easyStorageApiAttribute = type.GetCustomAttribute<EasyStorageApiRequestAttribute>();
            
        if (easyStorageApiAttribute != null && !string.IsNullOrWhiteSpace(easyStorageApiAttribute.ModuleName) && !string.IsNullOrWhiteSpace(easyStorageApiAttribute.RequestName))
        {
            result.Add($"{easyStorageApiAttribute.ModuleName}/{easyStorageApiAttribute.RequestName}");
        }
            
        // Also true when there is no attribute at all; if RegisterOnlyCustomName is set but the
        // module or request name is blank, the returned list is empty.
        if (easyStorageApiAttribute?.RegisterOnlyCustomName != true)
        {
            result.Add(namespaceNameTokens.Skip(notEmptyModulesIndex + 1).JoinByIfNotNull("/"));
        }

        lock (Lock)
        {
            if(!RequestNameCache.ContainsKey(namespaceName))
            {
                RequestNameCache[namespaceName] = result;
            }
        }
            
        return result;
    }
}
