/*
 * Values are implicit, so Primary is 0 and Custom is 4, and inserting a member shifts every later
 * value.
 */
namespace EasyStorage.Mobile.Core.Infrastructure.Controls;

public enum ButtonTypeEnum
{
    Primary,
    Secondary,
    Tertiary,
    Danger,
    Custom,
    Ok,
    Cancel,
    Dismiss,
    Normal,
    Success,
}
