/*
 * Holds the zone setting for the control-zone mobile condition; it may be null.
 */
#nullable enable
namespace EasyStorage.Common.Modules.Configuration.AutomaticActionMobile;

public sealed class ControlProductScannedControlZoneMobileConditionConfiguration
{
    public int? ZoneId { get; set; }
}
