/*
 * Events of the mobile app that automatic actions can be attached to.
 */
namespace EasyStorage.Common.Modules.Configuration.AutomaticActionMobile;

public enum AutomaticActionMobileEntityTypeEvent
{
    ControlProductScanned = 0
}
