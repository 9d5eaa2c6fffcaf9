/*
 * Looks up a time zone by a Windows-style ID after translating the ID for the running platform.
 * Windows and Android use the ID as given. macOS and Linux translate only Central European
 * Standard Time and pass every other ID through unchanged.
 */
using System.Runtime.InteropServices;
using EasyStorage.Common.Infrastructure.OperatingSystem;

namespace EasyStorage.Common.Infrastructure.Time;

public class TimeZoneService
{
    public TimeZoneInfo GetSystemSpecificTimeZone(string timeZone)
    {
        // FindSystemTimeZoneById throws TimeZoneNotFoundException when the translated ID is
        // unknown on this machine, such as another Windows-style name on Linux.
        return TimeZoneInfo.FindSystemTimeZoneById(CovnertTimeZoneBasedOnCurrentOSPlatform(timeZone));
    }

    private string CovnertTimeZoneBasedOnCurrentOSPlatform(string timeZone)
    {
        if (OperatingSystem.OperatingSystem.IsWindows() || OperatingSystem.OperatingSystem.IsAndroid())
        {
            return timeZone;
        }
        
        if (OperatingSystem.OperatingSystem.IsMacOs())
        {
            return ConvertTimeZoneToMacOs(timeZone);
        }

        if (OperatingSystem.OperatingSystem.IsLinux())
        {
            return ConvertTimeZoneToLinux(timeZone);
        }

        // Any other platform fails here instead of guessing an ID.
        throw new Exception("Time Zone convert process is not implemented for current OS: " +
                            RuntimeInformation.OSDescription);
    }

    private string ConvertTimeZoneToLinux(string timeZone)
    {
        // Linux uses "Europe/Warsaw" instead of "Central European Standard Time"
        if (timeZone == "Central European Standard Time")
        {
            return "Europe/Warsaw";
        }

        return timeZone;
    }

    private string ConvertTimeZoneToMacOs(string timeZone)
    {
        // macOS uses "CET" instead of "Central European Standard Time"
        if (timeZone == "Central European Standard Time")
        {
            return "CET";
        }

        return timeZone;
    }
}
