/*
 * Reads a named embedded resource as text, with a type argument T passed alongside the name.
 */
namespace EasyStorage.Common.Infrastructure.EmbeddedResources;

public interface IEmbeddedResourceService
{
    string GetAsText<T>(string resource);
}
