// Compile-only stand-in of Android.Widget for 002: only what 002 uses.
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public enum Orientation { Horizontal = 0, Vertical = 1 }

    public enum ToastLength { Short = 0, Long = 1 }

    public enum LayoutRules { LeftOf = 0, RightOf = 1, AlignParentLeft = 9, AlignParentRight = 11, CenterInParent = 13, CenterVertical = 15, CenterHorizontal = 14, Below = 3, Above = 2 }

    public class Toast : Java.Lang.Object
    {
        public Toast(Context context) { }
        /// <summary>
        /// MakeText gives null in this stub, so a chained Show() throws NullReferenceException,
        /// unlike Android, which returns a ready Toast.
        /// </summary>
        public static Toast MakeText(Context context, string text, ToastLength duration) => default;
        public static Toast MakeText(Context context, int resId, ToastLength duration) => default;
        public virtual void Show() { }
        public virtual void Cancel() { }
        public virtual View View { get; set; }
        public virtual ToastLength Duration { get; set; }
        public virtual void SetGravity(GravityFlags gravity, int xOffset, int yOffset) { }
        public virtual void SetMargin(float horizontalMargin, float verticalMargin) { }
        public virtual void SetText(int resId) { }
        public virtual void SetText(Java.Lang.ICharSequence s) { }
        public void SetText(string s) { }
        public virtual float HorizontalMargin => default;
        public virtual float VerticalMargin => default;
        public virtual GravityFlags Gravity => default;
        public virtual int XOffset => default;
        public virtual int YOffset => default;
    }

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context) { }
        public FrameLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public FrameLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        public FrameLayout(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public virtual void SetForegroundGravity(GravityFlags foregroundGravity) { }
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context) { }
        public LinearLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public LinearLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        public LinearLayout(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
            /// <summary>
            /// The weight argument is ignored here, so Weight stays 0, unlike Android, where this
            /// constructor sets the weight.
            /// </summary>
            public LayoutParams(int width, int height, float weight) : base(width, height) { }
            public LayoutParams(ViewGroup.LayoutParams source) : base(source) { }
            public float Weight { get; set; }
            public GravityFlags Gravity { get; set; }
        }

        public virtual Orientation Orientation { get; set; }
        public virtual GravityFlags Gravity { get; set; }
        public virtual void SetGravity(GravityFlags gravity) { }
    }

    public class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context) : base(context) { }
        public RelativeLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
            public LayoutParams(ViewGroup.LayoutParams source) : base(source) { }
            public void AddRule(LayoutRules verb) { }
            public void AddRule(LayoutRules verb, int subject) { }
        }
    }

    public class ScrollView : FrameLayout
    {
        public ScrollView(Context context) : base(context) { }
        public ScrollView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public bool FillViewport { get; set; }
    }

    public class TextView : View
    {
        public TextView(Context context) : base(context) { }
        public TextView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public TextView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        public TextView(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public enum BufferType { Normal = 0, Spannable = 1, Editable = 2 }

        /// <summary>
        /// Neither TextChanged nor AfterTextChanged is ever raised in this stub, even when Text is
        /// set, while Android raises both whenever the text changes, including changes made from
        /// code.
        /// </summary>
        public event EventHandler<TextChangedEventArgs> TextChanged;
        public event EventHandler<AfterTextChangedEventArgs> AfterTextChanged;

        public virtual string Text { get; set; }
        public virtual Java.Lang.ICharSequence TextFormatted { get; set; }
        public virtual string Hint { get; set; }
        public virtual string Error { get; set; }
        public virtual float TextSize { get; set; }
        public virtual Typeface Typeface { get; set; }
        public virtual PaintFlags PaintFlags { get; set; }
        public virtual GravityFlags Gravity { get; set; }
        public virtual InputTypes InputType { get; set; }
        public virtual TextUtils.TruncateAt Ellipsize { get; set; }
        /// <summary>
        /// Gives null in this stub, while Android always returns an array of four drawables, any of
        /// which may be null.
        /// </summary>
        public virtual Drawable[] GetCompoundDrawables() => default;
        public virtual int CompoundDrawablePadding { get; set; }
        public virtual Android.Text.Method.ITransformationMethod TransformationMethod { get; set; }
        public virtual bool ShowSoftInputOnFocus { get; set; }
        public virtual void SetCompoundDrawables(Drawable left, Drawable top, Drawable right, Drawable bottom) { }
        public virtual void SetCursorVisible(bool visible) { }
        public virtual void SetRawInputType(InputTypes type) { }
        public virtual void SetTextIsSelectable(bool selectable) { }
        /// <summary>
        /// Both SetText overloads that take a BufferType ignore their arguments here, so Text does
        /// not change, unlike Android.
        /// </summary>
        public virtual void SetText(string text, BufferType type) { }
        public virtual void SetText(int resid) { }
        public virtual void SetText(Java.Lang.ICharSequence text, BufferType type) { }
        public virtual void SetTextColor(Color color) { }
        public virtual void SetTextColor(Android.Content.Res.ColorStateList colors) { }
        public virtual void SetMaxLines(int maxLines) { }
        public virtual void SetCompoundDrawablesWithIntrinsicBounds(int left, int top, int right, int bottom) { }
        public virtual void SetCompoundDrawablesWithIntrinsicBounds(Drawable left, Drawable top, Drawable right, Drawable bottom) { }
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context) { }
        public EditText(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public EditText(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        public EditText(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr) { }
        public EditText(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    public class AutoCompleteTextView : EditText
    {
        public AutoCompleteTextView(Context context) : base(context) { }
        public AutoCompleteTextView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public AutoCompleteTextView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context) { }
        public Button(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public Button(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
    }

    public class CompoundButton : Button
    {
        public CompoundButton(Context context) : base(context) { }
        public CompoundButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public virtual bool Checked { get; set; }
    }

    public class CheckBox : CompoundButton
    {
        public CheckBox(Context context) : base(context) { }
        public CheckBox(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class ImageView : View
    {
        public ImageView(Context context) : base(context) { }
        public ImageView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public ImageView(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }

        /// <summary>
        /// Stays null in this stub even after SetImageResource or SetImageBitmap, which do nothing
        /// here, while Android returns the drawable that was set.
        /// </summary>
        public virtual Drawable Drawable => default;
        public virtual void SetImageResource(int resId) { }
        public virtual void SetImageBitmap(Bitmap bm) { }
    }

    public class ImageButton : ImageView
    {
        public ImageButton(Context context) : base(context) { }
        public ImageButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class ProgressBar : View
    {
        public ProgressBar(Context context) : base(context) { }
        public ProgressBar(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public virtual int Progress { get; set; }
        public virtual int Max { get; set; }
    }

    public class DatePicker : FrameLayout
    {
        public DatePicker(Context context) : base(context) { }
        public DatePicker(Context context, IAttributeSet attrs) : base(context, attrs) { }
        /// <summary>
        /// Year and Month give 0 and Init ignores its date and listener in this stub, unlike
        /// Android, where the picker shows the given date and reports each change.
        /// </summary>
        public virtual int Year => default;
        public virtual int Month => default;
        public virtual long MinDate { get; set; }
        public virtual long MaxDate { get; set; }
        public interface IOnDateChangedListener { void OnDateChanged(DatePicker view, int year, int monthOfYear, int dayOfMonth); }
        public virtual void Init(int year, int monthOfYear, int dayOfMonth, IOnDateChangedListener onDateChangedListener) { }
    }

    public abstract class AdapterView : ViewGroup
    {
        public AdapterView(Context context) : base(context) { }

        public interface IOnItemClickListener
        {
            void OnItemClick(AdapterView parent, View view, int position, long id);
        }

    }

    public class ListView : AdapterView
    {
        public ListView(Context context) : base(context) { }
        public virtual IListAdapter Adapter { get; set; }
        public IOnItemClickListener OnItemClickListener { get; set; }
    }

    public interface IListAdapter { }

    public class ArrayAdapter : Java.Lang.Object, IListAdapter, IFilterable
    {
        public ArrayAdapter(Context context, int textViewResourceId, System.Collections.IList objects) { }
    }

    public class Spinner : AdapterView
    {
        public Spinner(Context context) : base(context) { }
    }

    public interface IFilterable { }

    public class Filter : Java.Lang.Object { }
}
