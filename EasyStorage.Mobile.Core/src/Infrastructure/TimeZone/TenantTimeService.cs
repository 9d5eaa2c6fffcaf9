/*
 * Converts UTC timestamps to the tenant's time zone, which is read from global state settings and
 * resolved through TimeZoneService on every conversion.
 */
using EasyStorage.Common.Infrastructure.Time;
using EasyStorage.Mobile.Core.Infrastructure.GlobalState;

namespace EasyStorage.Mobile.Core.Infrastructure.TimeZone;

public class TenantTimeService
{
    private readonly IGlobalStateService _globalStateService;
    private readonly TimeZoneService _timeZoneService;

    public TenantTimeService(IGlobalStateService globalStateService,
        TimeZoneService timeZoneService)
    {
        _globalStateService = globalStateService;
        _timeZoneService = timeZoneService;
    }

    /// <summary>
    /// The input is taken as UTC; ConvertTime throws when date.Kind is Local, because Local doesn't
    /// match the UTC source zone.
    /// </summary>
    public DateTime ToTenantTime(DateTime date)
    {
        return TimeZoneInfo.ConvertTime(date, TimeZoneInfo.Utc, GetTenantTimeZoneInfo());
    }

    /// <summary>
    /// Null stays null; any other value is converted exactly as in the non-nullable overload.
    /// </summary>
    public DateTime? ToTenantTime(DateTime? date)
    {
        if (!date.HasValue)
            return null;

        return TimeZoneInfo.ConvertTime(date.Value, TimeZoneInfo.Utc, GetTenantTimeZoneInfo());
    }

    private TimeZoneInfo GetTenantTimeZoneInfo()
    {
        // Read on each call, so a changed tenant setting applies to the next conversion.
        var tenantTimeZoneIana = _globalStateService.ServerSideTenantSettings.TenantTimeZone;
        return _timeZoneService.GetSystemSpecificTimeZone(tenantTimeZoneIana);
    }
}
