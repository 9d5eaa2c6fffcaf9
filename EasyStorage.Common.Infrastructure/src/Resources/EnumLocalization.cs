/*
 * Builds a list of display items from an enum type, one per member. Each item gets localized text
 * and the member's numeric value converted to T.
 */
using System.Resources;
using EasyStorage.Common.Infrastructure.Extensions;
using EasyStorage.Common.Infrastructure.Lists;

namespace EasyStorage.Common.Infrastructure.Resources;

public static class EnumLocalization
{
    public static List<ListItemModel<T>> LocalizeEnum<T>(ResourceManager resourceManager, Type enumType,
        string localizationFormat = null)
    {
        var enumValues = Enum.GetValues(enumType);
        var enumUnderlyingType = Enum.GetUnderlyingType(enumType);

        var result = new List<ListItemModel<T>>(enumValues.Length);

        foreach (var enumValue in enumValues)
        {
            // The resource key is the member name, or localizationFormat with the member put in
            // place of {0}: for example, "Status_{0}" and member Active give "Status_Active". The
            // value is converted first to the enum's underlying type and then to T, so a member
            // equal to 2 yields 2 when T is int or long.
            result.Add(new ListItemModel<T>
            {
                Text = resourceManager.GetLocalizedString(
                    localizationFormat != null ? string.Format(localizationFormat, enumValue) : enumValue.ToString()),
                Value = (T)Convert.ChangeType(
                    Convert.ChangeType(enumValue, enumUnderlyingType), typeof(T))
            });
        }

        return result;
    }
}
