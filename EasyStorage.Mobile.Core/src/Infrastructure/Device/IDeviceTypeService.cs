/*
 * Exposes the current device's type as a DeviceTypeEnum value.
 */
using EasyStorage.Mobile.Core.Infrastructure.Enums;

namespace EasyStorage.Mobile.Core.Infrastructure.Device;

public interface IDeviceTypeService
{
    DeviceTypeEnum DeviceType { get; }
}
