/*
 * Reads the device id and the device architecture as strings.
 */
namespace EasyStorage.Mobile.Core.Infrastructure.DeviceInfo;

public interface IDeviceInfo
{
    public string GetDeviceId();
    public string GetDeviceArchitecture();
}
