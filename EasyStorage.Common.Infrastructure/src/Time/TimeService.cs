/*
 * Gives the current time in UTC and turns stored ticks back into UTC dates, where 0 ticks means no
 * date (null).
 */
using EasyStorage.Common.Infrastructure.Time;

namespace EasyStorage.Common.Infrastructure.Time
{
    public class TimeService : ITimeService
    {
        public DateTime GetCurrentDateTime()
        {
            return DateTime.UtcNow;
        }
        public DateTime? GetDateTimeFromTicks(long ticks)
        {
            return ticks == 0 ? null : new DateTime(ticks, DateTimeKind.Utc);
        }
    }
}
