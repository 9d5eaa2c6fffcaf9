/*
 * Reports device details: the secure Android ID, or null if reading it throws, and the supported
 * ABIs as one numbered string.
 */
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.OS;
using Android.Provider;
using EasyStorage.Mobile.Core.Infrastructure.DeviceInfo;

namespace EasyStorage.Mobile.Android.Infrastructure.DeviceInfo;

public class DeviceInfo : IDeviceInfo
{
    public string? GetDeviceId()
    {
        try
        {
            return Settings.Secure.GetString(Application.Context.ContentResolver, Settings.Secure.AndroidId);
        }
        catch
        {
            return null;
        }
    }

    public string GetDeviceArchitecture()
    {
        // For ABIs arm64-v8a and armeabi-v7a this yields "1: arm64-v8a, 2: armeabi-v7a"; a null
        // list gives an empty string.
        return string.Join(", ", (Build.SupportedAbis ?? new List<string>()).Select((abi, index) => $"{index + 1}: {abi}"));
    }

}
