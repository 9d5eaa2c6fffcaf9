/*
 * Database provider choice, serialized to JSON by name, such as "SqlServer", rather than by
 * number.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace EasyStorage.Common.Infrastructure.Database;

[JsonConverter(typeof(StringEnumConverter))]
public enum DbProviderType : byte
{
    InMemory = 0,
    Sqlite = 1,
    SqlServer = 2
}
