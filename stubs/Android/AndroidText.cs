// Compile-only stand-in of Android.Text (and .Style, .Method) for 002: only what 002 uses.
namespace Android.Text
{
    [Flags]
    public enum InputTypes
    {
        Null = 0, ClassText = 1, ClassNumber = 2, ClassPhone = 3, ClassDatetime = 4, NumberFlagSigned = 4096, NumberFlagDecimal = 8192,
        TextVariationPassword = 128, TextVariationVisiblePassword = 144, TextFlagNoSuggestions = 524288, TextFlagCapCharacters = 4096
    }

    [Flags]
    public enum SpanTypes { ExclusiveExclusive = 33, InclusiveExclusive = 17, ExclusiveInclusive = 34, InclusiveInclusive = 18 }

    public class TextChangedEventArgs : EventArgs
    {
        /// <summary>
        /// These give null or zero here; in Android they carry the changed text, its start and the
        /// counts of characters replaced and added.
        /// </summary>
        public IEnumerable<char> Text => default;
        public int Start => default;
        public int BeforeCount => default;
        public int AfterCount => default;
    }

    public class AfterTextChangedEventArgs : EventArgs
    {
    }

    public interface IEditable : Java.Lang.ICharSequence
    {
        void Clear();
    }

    public interface ISpannable : Java.Lang.ICharSequence { }

    public class SpannableStringBuilder : Java.Lang.Object, IEditable, ISpannable
    {
        public SpannableStringBuilder() { }
        public SpannableStringBuilder(string text) { }
        /// <summary>
        /// Length gives zero and Append gives null here, and the constructor's text is dropped;
        /// Android's builder keeps the text, counts it and returns itself from Append.
        /// </summary>
        public int Length() => default;
        public SpannableStringBuilder Append(string text) => default;
        public SpannableStringBuilder Append(Java.Lang.ICharSequence text) => default;
        public void SetSpan(Java.Lang.Object what, int start, int end, SpanTypes flags) { }
        public void Clear() { }
        public IEnumerator<char> GetEnumerator() => default;
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => default;
    }

    public class SpannableString : Java.Lang.Object, ISpannable
    {
        public SpannableString(string source) { }
        public void SetSpan(Java.Lang.Object what, int start, int end, SpanTypes flags) { }
        public IEnumerator<char> GetEnumerator() => default;
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => default;
    }

    public static class TextUtils
    {
        public enum TruncateAt { End = 3, Marquee = 4, Middle = 2, Start = 1 }
    }

}

namespace Android.Text.Style
{
    public class CharacterStyle : Java.Lang.Object { }

    public class ForegroundColorSpan : CharacterStyle
    {
        public ForegroundColorSpan(Android.Graphics.Color color) { }
    }

    public class BackgroundColorSpan : CharacterStyle
    {
        public BackgroundColorSpan(Android.Graphics.Color color) { }
    }

    public class StyleSpan : CharacterStyle
    {
        public StyleSpan(Android.Graphics.TypefaceStyle style) { }
    }

    public class ImageSpan : CharacterStyle
    {
        public ImageSpan(Android.Graphics.Drawables.Drawable drawable) { }
        public ImageSpan(Android.Graphics.Drawables.Drawable drawable, SpanAlign verticalAlignment) { }
    }

    public enum SpanAlign { Bottom = 0, Baseline = 1, Center = 2 }
}

namespace Android.Text.Method
{
    public interface IMovementMethod { }

    public interface ITransformationMethod { }

    public class ScrollingMovementMethod : Java.Lang.Object, IMovementMethod
    {
        public ScrollingMovementMethod() { }
    }

}
