/*
 * The current time, and dates from stored ticks.
 */
namespace EasyStorage.Common.Infrastructure.Time
{
    public interface ITimeService
    {
        DateTime GetCurrentDateTime();

        DateTime? GetDateTimeFromTicks(long ticks);
    }
}
