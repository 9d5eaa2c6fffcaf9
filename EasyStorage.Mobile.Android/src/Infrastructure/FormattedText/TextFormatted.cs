/*
 * Collects text runs and images in order and renders them into one Android SpannableStringBuilder
 * for a TextView. Each Add method appends one element and returns the same instance for chaining.
 * ToSpannableString then appends the elements in insertion order and attaches bold, foreground,
 * background or image spans to the exact range it has just appended. The nested element classes
 * only carry data for that rendering pass.
 */
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Text.Style;
using Android.Widget;
using EasyStorage.Mobile.Android.Infrastructure.Extensions;
using EasyStorage.Mobile.Android.Infrastructure.Resources;
using EasyStorage.Mobile.Core.Infrastructure.FormattedText;
using System.Drawing;
using Color = System.Drawing.Color;

namespace EasyStorage.Mobile.Android.Infrastructure.FormattedText;

public partial class TextFormatted : ITextFormatted
{
    /// <summary>
    /// Insertion order is rendering order; ToSpannableString only reads the list, so it can be
    /// called more than once.
    /// </summary>
    private readonly List<ITextElement> _textElements = new();
    private readonly ResourceService _resourceService;
    
    public TextFormatted(ResourceService resourceService)
    {
        _resourceService = resourceService;
    }

    public SpannableStringBuilder ToSpannableString(TextView? textView)
    {
        SpannableStringBuilder ssb = new();
        
        foreach (var textElement in _textElements)
        {
            if (textElement is TextElementText textElementText)
            {
                // Span ranges come from the builder length before appending: AddText("Hi", true)
                // followed by a colored "!" gives bold over 0 to 2 and color over 2 to 3.
                var textStart = ssb.Length();
                var textEnd = textStart + textElementText.Text.Length;
                ssb.Append(textElementText.Text);

                if (textElementText.IsBold)
                {
                    // ExclusiveExclusive stops text that is later inserted at either edge of the
                    // range from taking on the style.
                    ssb.SetSpan(new StyleSpan(TypefaceStyle.Bold), textStart, textEnd,
                        SpanTypes.ExclusiveExclusive);
                }
            }
            else if (textElement is TextElementTextWithColor textElementTextWithColor)
            {
                var textStart = ssb.Length();
                var textEnd = textStart + textElementTextWithColor.Text.Length;
                ssb.Append(textElementTextWithColor.Text);

                ssb.SetSpan(new ForegroundColorSpan(textElementTextWithColor.Color.ToAndroidColor()), textStart, textEnd,
                    SpanTypes.ExclusiveExclusive);
            }
            else if (textElement is TextElementTextWithBackgroundColor textElementTextWithBackgroundColor)
            {
                var textStart = ssb.Length();
                var textEnd = textStart + textElementTextWithBackgroundColor.Text.Length;
                ssb.Append(textElementTextWithBackgroundColor.Text);

                ssb.SetSpan(new BackgroundColorSpan(textElementTextWithBackgroundColor.BackgroundColor.ToAndroidColor()), textStart, textEnd,
                    SpanTypes.ExclusiveExclusive);
                
                // Both spans cover the same range, so the run gets its own text color as well as
                // its background.
                ssb.SetSpan(new ForegroundColorSpan(textElementTextWithBackgroundColor.ForegroundColor.ToAndroidColor()), textStart, textEnd,
                    SpanTypes.ExclusiveExclusive);
            }
            else if (textElement is TextElementImage textElementImage)
            {
                var drawable = _resourceService.GetDrawable(textElementImage.Name);

                // A drawable that cannot be found is skipped entirely, so no placeholder space is
                // added for it.
                if (drawable != null )
                {
                    // With line-height scaling, the image becomes a square as wide and tall as the
                    // text size in pixels, which needs a non-null textView; otherwise the
                    // drawable's intrinsic size is used.
                    drawable.SetBounds(0, 0,
                        (int)(textElementImage.ScaleToLineHeight ? textView!.TextSize : drawable.IntrinsicWidth),
                        (int)(textElementImage.ScaleToLineHeight ? textView!.TextSize : drawable.IntrinsicHeight));
                    
                    var textStart = ssb.Length();
                    // The image span is drawn in place of this single space, so each image takes
                    // up one character of the text.
                    ssb.Append(" ");
                    
                    // Center alignment for ImageSpan exists only from API 29; older versions align
                    // images to the baseline.
                    ImageSpan span = new(drawable,
                        OperatingSystem.IsAndroidVersionAtLeast(29) ? SpanAlign.Center : SpanAlign.Baseline);
                
                    ssb.SetSpan(span, textStart, textStart + 1, SpanTypes.ExclusiveExclusive);
                }
            }
        }
        
        return ssb;
    }

    /// <summary>
    /// Because null or empty text is never added, adding only such text leaves this true.
    /// </summary>
    public bool IsEmpty => _textElements.Any() == false;
    
    public ITextFormatted AddImage(string name, bool lineHeight= true)
    {
        // Image names are not checked here; an unknown name only shows up as a skipped image
        // during rendering.
        _textElements.Add(new TextElementImage(name, lineHeight));
        return this;
    }

    public ITextFormatted AddText(string text, bool isBold = false)
    {
        // Null or empty text is dropped, so it never produces a zero-length span.
        if (string.IsNullOrEmpty(text) == false)
        {
            _textElements.Add(new TextElementText(text, isBold));
        }

        return this;
    }

    public ITextFormatted AddTextWithColor(string text, Color color)
    {
        if (string.IsNullOrEmpty(text) == false)
        {
            _textElements.Add(new TextElementTextWithColor(text, color));
        }

        return this;
    }

    public ITextFormatted AddTextWithColor(string text, Color foregroundColor, Color backgroundColor)
    {
        if (string.IsNullOrEmpty(text) == false)
        {
            _textElements.Add(new TextElementTextWithBackgroundColor(text, foregroundColor, backgroundColor));
        }

        return this;
    }

    public class TextElementImage : ITextElement
    {
        public string Name { get; }
        public bool ScaleToLineHeight { get; }

        public TextElementImage(string name, bool scaleToLineHeight)
        {
            Name = name;
            ScaleToLineHeight = scaleToLineHeight;
        }
    }

    public class TextElementText : ITextElement
    {
        public string Text { get; }
        public bool IsBold { get; }
        
        public TextElementText(string text, bool isBold = false)
        {
            Text = text;
            IsBold = isBold;
        }
    }
    
    public class TextElementTextWithColor : ITextElement
    {
        public string Text { get; }
        public Color Color { get; }

        public TextElementTextWithColor(string text, Color color)
        {
            Text = text;
            Color = color;
        }
    }

    public class TextElementTextWithBackgroundColor : ITextElement
    {
        public string Text { get; }
        public Color BackgroundColor { get; }
        public Color ForegroundColor { get; }

        public TextElementTextWithBackgroundColor(string text, Color foregroundColor, Color backgroundColor)
        {
            Text = text;
            ForegroundColor = foregroundColor;
            BackgroundColor = backgroundColor;
        }
    }
}
