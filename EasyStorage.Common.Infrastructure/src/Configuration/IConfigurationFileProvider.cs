/*
 * Reads configuration files by path and reports whether storage is virtual.
 */
namespace EasyStorage.Common.Infrastructure.Configuration;

public interface IConfigurationFileProvider
{
    public bool Exists(string path);
    public string GetContent(string path);
    public bool IsVirtualFilesystem();
}
