/*
 * Builds formatted product text from a string and a special-handling flag, and exposes the
 * special-handling color.
 */
using System.Drawing;
using EasyStorage.Mobile.Core.Infrastructure.FormattedText;

namespace EasyStorage.Mobile.Core.Infrastructure.Colors;

public interface IProductColorService
{
    ITextFormatted ColorProductText(string text, bool needsSpecialHandling);
    Color ProductSpecialHandlingColor { get; }
}
