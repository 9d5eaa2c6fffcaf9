/*
 * Binds the "Workers" section of the startup settings file.
 */
namespace EasyStorage.Integration.Desktop.Driver.Infrastructure.Configuration;

public class WorkersOptions
{
    public string? DevDirectoryOverride { get; set; }
}
