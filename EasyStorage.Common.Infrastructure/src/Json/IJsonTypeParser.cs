/*
 * Marks a type that JsonResources creates once and offers among its available parsers.
 */
namespace EasyStorage.Common.Infrastructure.Json
{
    public interface IJsonTypeParser
    {
    }
}
