/*
 * Marks a type that SafeObjectConverterFactory reads property by property.
 */
namespace EasyStorage.Common.Infrastructure.Json
{
    public interface ISafeObject
    {
    }
}
