namespace EasyStorage.Mobile.Android.Infrastructure.FormattedText;

/// <summary>
/// One part of a <see cref="TextFormatted"/>: a text, a coloured text or an image.
/// </summary>
public interface ITextElement
{
}
