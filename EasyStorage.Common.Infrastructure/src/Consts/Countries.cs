/*
 * Country constants for Poland; the time zone is given in both Windows and IANA forms, so either
 * kind of time zone lookup can use it.
 */
namespace EasyStorage.Common.Infrastructure.Consts;

public static class Countries
{
    public static class Poland
    {
        public const string Code = "PL";
        public const string Currency = "PLN";
        public const string TimeZoneWindows = "Central European Standard Time";
        public const string TimeZoneIana = "Europe/Warsaw";
        public const string Culture = "pl";
    }
}
