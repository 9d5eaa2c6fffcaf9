/*
 * Supplies the current UTC time and turns tick counts into UTC dates.
 */
namespace EasyStorage.Common.Infrastructure.Time;

public class TimeService : ITimeService
{
    public DateTime GetCurrentDateTime()
    {
        return DateTime.UtcNow;
    }

    public DateTime? GetDateTimeFromTicks(long ticks)
    {
        // Zero ticks means no value and returns null rather than DateTime.MinValue.
        if (ticks == 0)
            return null;

        return new DateTime(ticks, DateTimeKind.Utc);
    }
}
