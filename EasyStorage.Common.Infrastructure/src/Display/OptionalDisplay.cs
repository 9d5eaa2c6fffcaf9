/*
 * Appends text2 in parentheses when it is not blank; ("Shelf", "A1") gives "Shelf (A1)".
 */
namespace EasyStorage.Common.Infrastructure.Display;

public class OptionalDisplay
{
    public OptionalDisplay(string text1, string text2)
        => Text = !string.IsNullOrWhiteSpace(text2) ? text1 + " (" + text2 + ")" : text1;

    public string Text { get; }
}
