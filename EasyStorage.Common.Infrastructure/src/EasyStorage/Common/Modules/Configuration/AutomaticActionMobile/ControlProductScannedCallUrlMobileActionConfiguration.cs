/*
 * Holds the URL for the call-URL mobile action; it may be null.
 */
#nullable enable
namespace EasyStorage.Common.Modules.Configuration.AutomaticActionMobile;

public sealed class ControlProductScannedCallUrlMobileActionConfiguration
{
    public string? Url { get; set; }
}
