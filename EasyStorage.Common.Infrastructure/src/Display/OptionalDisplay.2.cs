/*
 * Joins a main text and an optional second text for display.
 */
namespace EasyStorage.Common.Infrastructure.Display;

public class OptionalDisplay
{
    public string Text { get; }

    public OptionalDisplay(string text1, string text2)
    {
        // ("Box", "large") gives "Box (large)"; ("Box", " ") gives just "Box".
        this.Text = string.IsNullOrWhiteSpace(text2) ? text1 : $"{text1} ({text2})";
    }
}
