using System;
using System.Text;

namespace EasyStorage.Mobile.Core.Modules.Sale.Sale.Services;

/// <summary>
/// The sale-type icons, looked up by the icon name that the server gives a sale type. The icon art
/// is not part of the project, so every name gets the same blank placeholder icon.
/// </summary>
public static class SaleTypeIcon
{
    private const string BlankIconSvg = "<svg xmlns=\"http://www.w3.org/2000/svg\" viewBox=\"0 0 24 24\"></svg>";

    public static string GetIconBase64SvgByName(string iconName)
    {
        return Convert.ToBase64String(Encoding.UTF8.GetBytes(BlankIconSvg));
    }
}
