/*
 * Finds which members of a type appear in a Newtonsoft JObject and reports them by their C# member
 * names, not their JSON names. The type's object contract maps each JSON name to its member name.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace EasyStorage.Common.Infrastructure.Json
{
    public class JObjectPropertyService
    {
        public HashSet<string> GetPropertiesFromTypeThatExistsInJObject(Type dataType, JObject data, JsonSerializerSettings jsonSettings)
        {
            // Null data gives an empty set.
            var result = new HashSet<string>(StringComparer.Ordinal);
            if (data is null)
            {
                return result;
            }

            // JSON name to member name, ignoring case, so "orderId" in the data matches a contract
            // property named "OrderId".
            var jsonPropertiesMapping = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

            // If there are no settings, no resolver, or no object contract (for example a
            // dictionary or primitive type), the map stays empty and so does the result.
            if (jsonSettings?.ContractResolver?.ResolveContract(dataType) is JsonObjectContract jsonContract)
            {
                foreach (var jsonProperty in jsonContract.Properties)
                {
                    if (!string.IsNullOrEmpty(jsonProperty.PropertyName) && !string.IsNullOrEmpty(jsonProperty.UnderlyingName))
                    {
                        jsonPropertiesMapping[jsonProperty.PropertyName] = jsonProperty.UnderlyingName;
                    }
                }
            }

            foreach (var jsonProperty in data.Properties())
            {
                // Example: the JSON name "order_id" mapped to member "OrderId" adds "OrderId".
                // JSON properties with no contract match are ignored.
                if (!string.IsNullOrWhiteSpace(jsonProperty.Name) && jsonPropertiesMapping.TryGetValue(jsonProperty.Name, out var resolvedName))
                {
                    result.Add(resolvedName);
                }
            }

            return result;
        }
    }
}
