/*
 * Returns fixed name strings that shared code uses to refer to common icons.
 */
using EasyStorage.Mobile.Core.Infrastructure.Icons;

namespace EasyStorage.Mobile.Android.Infrastructure.Icons;

public class IconService : IIconService
{
    public string GlobalOkIcon => "global_okIcon";
    public string GlobalInfoIcon => "global_infoIcon";
}
