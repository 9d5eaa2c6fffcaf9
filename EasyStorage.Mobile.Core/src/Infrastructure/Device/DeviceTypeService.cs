/*
 * Chooses the device type from a localised string resource and falls back to Phone when the value
 * cannot be read as the enum.
 */
using System;
using EasyStorage.Mobile.Core.Infrastructure.Enums;
using EasyStorage.Mobile.Core.Infrastructure.Localization;

namespace EasyStorage.Mobile.Core.Infrastructure.Device;

public class DeviceTypeService : IDeviceTypeService
{
    private readonly ILocalizationService _localizationService;

    public DeviceTypeService(
        ILocalizationService localizationService)
    {
        _localizationService = localizationService;
    }

    /// <summary>
    /// Evaluated on every read. A resource value that matches a member name (case-sensitive) or a
    /// numeric value yields that member, while an empty or unmatched value yields Phone.
    /// </summary>
    public DeviceTypeEnum DeviceType => Enum.TryParse(_localizationService.GetString("device_type"), out DeviceTypeEnum d)
        ? d
        : DeviceTypeEnum.Phone;
}
