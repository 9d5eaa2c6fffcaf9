/*
 * Date helpers that shift the device time by the server offset and format dates as day.month.year.
 */
using System;
using EasyStorage.Mobile.Core.Infrastructure.GlobalState;

namespace EasyStorage.Mobile.Core.Infrastructure.Extensions
{
    public static class DateTimeExtrensions
    {
        public static DateTime WithServerOffset(this DateTime dateTimeNow, IGlobalStateService globalStateService)
        {
            // A device time of 10:00:00 with an offset of +30 s gives 10:00:30.
            return dateTimeNow.Add(globalStateService.ServerDateTimeOffset);
        }
        
        public static string ToDisplayDateString(this DateTime dateTime)
        {
            // The dots are literal separators, so day 5 of month 3 becomes "05.03." followed by
            // the four-digit year.
            return dateTime.ToString("dd.MM.yyyy");
        }
        
        public static string ToDisplayDateString(this DateTime? dateTime)
        {
            // A null date gives an empty string, so callers can bind the result directly.
            return dateTime?.ToString("dd.MM.yyyy") ?? string.Empty;
        }
    }
}
