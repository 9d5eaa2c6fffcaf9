/*
 * Reads a manifest resource from the assembly that defines T as UTF-8 text. It returns null when
 * no resource has that exact name.
 */
namespace EasyStorage.Common.Infrastructure.EmbeddedResources;

using System.IO;
using System.Reflection;
using System.Text;

public class EmbeddedResourceService : IEmbeddedResourceService
{
    public string GetAsText<T>(string resource)
    {
        var assembly = typeof(T).Assembly;
        using Stream stream = assembly.GetManifestResourceStream(resource);
        if (stream != null)
        {
            using (var reader = new StreamReader(stream, Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }

        return null; 
    }
}
