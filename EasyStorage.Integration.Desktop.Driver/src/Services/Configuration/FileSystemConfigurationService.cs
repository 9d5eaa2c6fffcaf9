/*
 * Returns the application's base directory as the installed driver directory.
 */
using System;

namespace EasyStorage.Integration.Desktop.Driver.Services.Configuration;

public static class FileSystemConfigurationService
{
    public static string GetInstalledDriverDirectory()
    {
        return AppContext.BaseDirectory;
    }
}
