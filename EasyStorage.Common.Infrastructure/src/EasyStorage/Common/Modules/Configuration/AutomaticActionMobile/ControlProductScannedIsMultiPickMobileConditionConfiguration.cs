/*
 * Holds the multi-pick flag that the multi-pick mobile condition uses.
 */
#nullable enable
namespace EasyStorage.Common.Modules.Configuration.AutomaticActionMobile;

public sealed class ControlProductScannedIsMultiPickMobileConditionConfiguration
{
    public bool IsMultiPick { get; set; }
}
