/*
 * Holds the no-break space U+00A0 as a string, so text does not wrap at that space.
 */
namespace EasyStorage.Mobile.Core.Infrastructure.Consts;

public static class TextConsts
{
    public const string AndroidNonBreakingSpace = "\u00A0";
}
