// Compile-only stand-in of Google.Android.Material for 002: only what 002 uses.
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Google.Android.Material.Navigation
{
    public class NavigationView : FrameLayout
    {
        public NavigationView(Context context) : base(context) { }
        public NavigationView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public class NavigationItemSelectedEventArgs : EventArgs
        {
            public IMenuItem MenuItem => default;
            public bool Handled { get; set; }
        }

        /// <summary>
        /// Never raised in this stub, and Menu gives null, unlike Material, where selecting a
        /// drawer item raises it.
        /// </summary>
        public event EventHandler<NavigationItemSelectedEventArgs> NavigationItemSelected;
        public virtual IMenu Menu => default;
    }
}

namespace Google.Android.Material.Button
{
    public class MaterialButton : global::Android.Widget.Button
    {
        public MaterialButton(Context context) : base(context) { }
        public MaterialButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }
}

namespace Google.Android.Material.FloatingActionButton
{
    public class FloatingActionButton : ImageButton
    {
        public FloatingActionButton(Context context) : base(context) { }
        public FloatingActionButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
        /// <summary>
        /// Show and Hide do nothing here, so the button's visibility does not change.
        /// </summary>
        public virtual void Show() { }
        public virtual void Hide() { }
    }
}

namespace Google.Android.Material.ProgressIndicator
{
    public class LinearProgressIndicator : ProgressBar
    {
        public LinearProgressIndicator(Context context) : base(context) { }
        public LinearProgressIndicator(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }
}

namespace Google.Android.Material.Tabs
{
    public class TabLayout : FrameLayout
    {
        public TabLayout(Context context) : base(context) { }
        public TabLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }
}

namespace Google.Android.Material.TextField
{
    public class TextInputEditText : EditText
    {
        public TextInputEditText(Context context) : base(context) { }
        public TextInputEditText(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public TextInputEditText(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        public TextInputEditText(IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    public class TextInputLayout : LinearLayout
    {
        public TextInputLayout(Context context) : base(context) { }
        public TextInputLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public virtual string Hint { get; set; }
        public virtual string Error { get; set; }
    }
}
