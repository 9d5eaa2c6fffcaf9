/*
 * Contract for copying a given text to the clipboard.
 */
namespace EasyStorage.Mobile.Core.Infrastructure.Clipboard;

public interface IClipboardService
{
    void CopyToClipboard(string text);
}
