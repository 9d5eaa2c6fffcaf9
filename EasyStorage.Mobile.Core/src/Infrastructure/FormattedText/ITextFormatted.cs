/*
 * Declares a fluent builder for formatted text. Each Add method returns ITextFormatted so calls
 * can be chained, colors are System.Drawing.Color values, and IsEmpty exposes whether the result
 * has content.
 */
using System.Drawing;

namespace EasyStorage.Mobile.Core.Infrastructure.FormattedText;

public interface ITextFormatted
{
    ITextFormatted AddImage(string name, bool scaleToLineHeight = true);
    ITextFormatted AddText(string text, bool isBold = false);
    ITextFormatted AddTextWithColor(string text, Color color);
    ITextFormatted AddTextWithColor(string text, Color foregroundColor, Color backgroundColor);

    bool IsEmpty { get; }
}
