/*
 * Converts Unix timestamps to UTC DateTime values and turns nullable dates into tick strings and
 * back, with null mapping to null or to an empty string.
 */
namespace EasyStorage.Common.Infrastructure.Extensions
{
    public static class DateTimeExtensions
    {
        /// <summary>
        /// The milliseconds count from the Unix epoch, and the result is explicitly marked as UTC.
        /// Values outside the range that DateTimeOffset supports throw.
        /// </summary>
        public static DateTime GetUtcDateFromUnix(this long miliseconds) => 
            DateTime.SpecifyKind(DateTimeOffset.FromUnixTimeMilliseconds(miliseconds).DateTime, DateTimeKind.Utc);
        
        public static DateTime? GetUtcDateFromUnix(this long? miliseconds) => 
            miliseconds == null ? null : miliseconds.Value.GetUtcDateFromUnix();

        public static DateTime? GetUtcDateFromUnix(this int? seconds) =>
            seconds == null ? null : DateTime.SpecifyKind(DateTimeOffset.FromUnixTimeSeconds(seconds.Value).DateTime, DateTimeKind.Utc);

        public static string ToTicks(this DateTime? dt) =>
            dt == null ? string.Empty : dt.GetValueOrDefault().Ticks.ToString();
        
        /// <summary>
        /// long.Parse throws on text that isn't a number. The result is always marked UTC, whatever
        /// kind the original value had before ToTicks.
        /// </summary>
        public static DateTime? ToDateTime(this string ticks) =>
            string.IsNullOrEmpty(ticks) ? null : new DateTime(long.Parse(ticks), DateTimeKind.Utc);
    }
}
