/*
 * Device kinds with explicit integer values 0 to 2, so stored numbers map to fixed members.
 */
namespace EasyStorage.Mobile.Core.Infrastructure.Enums;

public enum DeviceTypeEnum
{
    Phone = 0,
    Tablet = 1,
    TiltaScanner = 2
}
