using EasyStorage.Integration.Desktop.Driver.Services.Configuration;

namespace EasyStorage.Integration.Desktop.Driver.Services.Workers;

/// <summary>
/// Workers live beside the driver's directory, not in it, because a driver update moves the whole
/// driver directory aside: "C:\Driver" keeps its workers in "C:\DriverWorkers\&lt;type&gt;\&lt;N&gt;",
/// where each worker update adds the next number N.
/// </summary>
public class WorkerDirectoryService
{
    public string GetWorkersDirectoryPathForIntegrationType(string integrationType)
    {
        var installedDriverDirectoryPath = Path.TrimEndingDirectorySeparator(FileSystemConfigurationService.GetInstalledDriverDirectory());

        return Path.Combine(installedDriverDirectoryPath + "Workers", integrationType);
    }

    /// <summary>
    /// Null when no numbered worker directory exists yet.
    /// </summary>
    public int? GetLatestWorkerFolderNumber(string integrationType)
    {
        var workersDirectory = new DirectoryInfo(GetWorkersDirectoryPathForIntegrationType(integrationType));
        if (!workersDirectory.Exists) return null;

        return workersDirectory.GetDirectories()
            .Select(d => int.TryParse(d.Name, out var number) ? number : (int?)null)
            .Max();
    }

    public string? GetLatestWorkerDirectoryPathForIntegrationType(string integrationType)
    {
        var latestWorkerFolderNumber = GetLatestWorkerFolderNumber(integrationType);
        if (latestWorkerFolderNumber is null) return null;

        return Path.Combine(GetWorkersDirectoryPathForIntegrationType(integrationType), latestWorkerFolderNumber.ToString()!);
    }
}
