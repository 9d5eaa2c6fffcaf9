/*
 * Where a user's device settings are stored. InDevice and InUserSettings are the keys of the
 * UserDeviceSettingsStorageType resource; Server and Cloud are the names the mobile client compares
 * against.
 */
namespace EasyStorage.Common.Modules.Configuration.Tenant;

public enum UserDeviceSettingsStorageType
{
    InDevice = 0,
    InUserSettings = 1,
    Server = 2,
    Cloud = 3
}
