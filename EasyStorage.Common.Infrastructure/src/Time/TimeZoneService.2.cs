/*
 * Resolves a time zone id to a TimeZoneInfo, translating one Windows-style id when running on
 * macOS or Linux. All other ids pass through unchanged. Platform checks go through the project's
 * own OperatingSystem class, not System.OperatingSystem.
 */
using System.Runtime.InteropServices;

namespace EasyStorage.Common.Infrastructure.Time;

using OperatingSystem = EasyStorage.Common.Infrastructure.OperatingSystem.OperatingSystem;

public class TimeZoneService
{
    public TimeZoneInfo GetSystemSpecificTimeZone(string timeZone)
    {
        return TimeZoneInfo.FindSystemTimeZoneById(CovnertTimeZoneBasedOnCurrentOSPlatform(timeZone));
    }

    /// <summary>
    /// The checks run in order. The IsWindows and IsAndroid branches return the id as given, and
    /// the IsMacOs and IsLinux branches go to their mappings. If none matches, an exception naming
    /// the OS description is thrown.
    /// </summary>
    private string CovnertTimeZoneBasedOnCurrentOSPlatform(string timeZone)
    {
        if (OperatingSystem.IsWindows())
            return timeZone;

        if (OperatingSystem.IsAndroid())
            return timeZone;

        if (OperatingSystem.IsMacOs())
            return ConvertTimeZoneToMacOs(timeZone);

        if (OperatingSystem.IsLinux())
            return ConvertTimeZoneToLinux(timeZone);

        throw new Exception("Time Zone convert process is not implemented for current OS: " +
                            RuntimeInformation.OSDescription);
    }

    private string ConvertTimeZoneToLinux(string timeZone)
    {
        // Only this id is rewritten, to the IANA id Europe/Warsaw. Any other id reaches
        // FindSystemTimeZoneById as given.
        if (timeZone == "Central European Standard Time")
            return "Europe/Warsaw";

        return timeZone;
    }

    private string ConvertTimeZoneToMacOs(string timeZone)
    {
        // On macOS the same id maps to CET instead.
        if (timeZone == "Central European Standard Time")
            return "CET";

        return timeZone;
    }
}
