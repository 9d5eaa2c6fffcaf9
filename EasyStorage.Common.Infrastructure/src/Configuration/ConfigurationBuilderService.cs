/*
 * Collects the json settings files of an application into one configuration. Files are read from
 * disk, or through the given file provider where the application's files are virtual (assets).
 */
using System.Text;
using Microsoft.Extensions.Configuration;

namespace EasyStorage.Common.Infrastructure.Configuration;

/// <summary>
/// Each AddConfigurationFile call adds one source to the shared builder, and for a key set in
/// several files Build keeps the value from the file added last, so call order sets precedence.
/// </summary>
public class ConfigurationBuilderService
{
    private readonly IConfigurationBuilder _configurationBuilder;
    private readonly IConfigurationFileProvider? _configurationFileProvider;

    /// <summary>
    /// With no file provider every file is read from disk.
    /// </summary>
    public ConfigurationBuilderService() : this(new ConfigurationBuilder(), null)
    {
    }

    public ConfigurationBuilderService(IConfigurationBuilder configurationBuilder, IConfigurationFileProvider? configurationFileProvider)
    {
        _configurationBuilder = configurationBuilder;
        _configurationFileProvider = configurationFileProvider;
    }

    public ConfigurationBuilderService AddConfigurationFile(string fileName, string? directoryPath = null)
    {
        // With directoryPath "config" and fileName "appsettings.json" the path is Path.Combine of
        // the two; with a null directoryPath the file name is used as given.
        var path = directoryPath is null ? fileName : Path.Combine(directoryPath, fileName);

        if (_configurationFileProvider?.IsVirtualFilesystem() == true)
        {
            // A missing virtual file is skipped, while a missing disk file makes Build throw
            // because optional is false.
            if (_configurationFileProvider.Exists(path))
            {
                _configurationBuilder.AddJsonStream(new MemoryStream(Encoding.UTF8.GetBytes(_configurationFileProvider.GetContent(path))));
            }
        }
        else
        {
            // A relative path is resolved against the current working directory at the time of
            // this call.
            _configurationBuilder.AddJsonFile(Path.GetFullPath(path), optional: false, reloadOnChange: false);
        }

        return this;
    }

    public IConfigurationRoot Build()
    {
        return _configurationBuilder.Build();
    }
}
