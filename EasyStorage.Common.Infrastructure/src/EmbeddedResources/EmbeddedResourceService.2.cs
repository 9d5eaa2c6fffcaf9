/*
 * Reads a manifest resource embedded in the assembly that declares T and returns it as UTF-8 text.
 */
using System.IO;
using System.Reflection;
using System.Text;

namespace EasyStorage.Common.Infrastructure.EmbeddedResources;

public class EmbeddedResourceService : IEmbeddedResourceService
{
    /// <summary>
    /// The name must be the full manifest resource name; null is returned when that assembly has no
    /// such resource.
    /// </summary>
    public string GetAsText<T>(string resource)
    {
        using Stream resourceStream = typeof(T).Assembly.GetManifestResourceStream(resource);

        if(resourceStream != null)
        {
            using StreamReader reader = new StreamReader(resourceStream, Encoding.UTF8);
            return reader.ReadToEnd();
        }

        return null;
    }
}
