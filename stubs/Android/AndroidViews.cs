// Compile-only stand-in of Android.Views (and .InputMethods) for 002: only what 002 uses.
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Util;

namespace Android.Views
{
    public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }

    [Flags]
    public enum GravityFlags { NoGravity = 0, Left = 3, Right = 5, Top = 48, Bottom = 80, CenterVertical = 16, CenterHorizontal = 1, Center = 17, Start = 8388611, End = 8388613, FillHorizontal = 7 }

    public enum FocusSearchDirection { Backward = 1, Forward = 2, Left = 17, Up = 33, Right = 66, Down = 130 }

    public enum Keycode { Unknown = 0, Back = 4, Enter = 66, Tab = 61, Del = 67, DpadDown = 20, DpadUp = 19, Escape = 111, NumpadEnter = 160, NavigateNext = 261 }

    public enum KeyEventActions { Down = 0, Up = 1, Multiple = 2 }

    public enum MotionEventActions { Down = 0, Up = 1, Move = 2, Cancel = 3 }

    [Flags]
    public enum SoftInput { StateHidden = 2, StateAlwaysHidden = 3, AdjustResize = 16, AdjustPan = 32 }

    [Flags]
    public enum WindowManagerFlags { NotFocusable = 8, KeepScreenOn = 128, AltFocusableIm = 131072 }

    public enum TextAlignment { Inherit = 0, Gravity = 1, TextStart = 2, TextEnd = 3, Center = 4 }

    public class WindowManagerBadTokenException : Java.Lang.RuntimeException { }

    public class ContextThemeWrapper : ContextWrapper
    {
        public ContextThemeWrapper(Context @base, int themeResId) : base(@base) { }
    }

    public sealed class WindowMetrics : Java.Lang.Object
    {
        public Rect Bounds => default;
    }

    public class KeyEvent : Java.Lang.Object
    {
        public long DownTime => default;
        public KeyEventActions Action => default;
        public Keycode KeyCode => default;
        public int UnicodeChar => default;
    }

    public sealed class MotionEvent : Java.Lang.Object
    {
        public MotionEventActions Action => default;
        public float GetX() => default;
        public float GetY() => default;
    }

    public interface IMenuItem
    {
        int ItemId { get; }
        bool IsVisible { get; }
        IMenuItem SetVisible(bool visible);
        IMenuItem SetTitle(string title);
        View ActionView { get; }
    }

    public interface IMenu
    {
        IMenuItem FindItem(int id);
        IMenuItem Add(int groupId, int itemId, int order, string title);
        void Clear();
    }

    public class MenuInflater : Java.Lang.Object
    {
        public void Inflate(int menuRes, IMenu menu) { }
    }

    public interface IViewManager : Android.Runtime.IJavaObject
    {
        void AddView(View view, ViewGroup.LayoutParams @params);
        void RemoveView(View view);
        void UpdateViewLayout(View view, ViewGroup.LayoutParams @params);
    }

    public interface IWindowManager : IViewManager
    {
        Display DefaultDisplay { get; }
        void RemoveViewImmediate(View view);
        WindowMetrics CurrentWindowMetrics => default;
    }

    public class Display : Java.Lang.Object
    {
        /// <summary>
        /// Leaves outMetrics as it was; Android fills it with the display's size and density.
        /// </summary>
        public void GetMetrics(DisplayMetrics outMetrics) { }
    }

    public class WindowManagerLayoutParams : ViewGroup.LayoutParams
    {
        /// <summary>
        /// Android's no-argument window parameters match the parent both ways; here both sizes stay
        /// 0.
        /// </summary>
        public WindowManagerLayoutParams() : base(0, 0) { }
        public WindowManagerFlags Flags { get; set; }
        public float HorizontalMargin { get; set; }
        public GravityFlags Gravity { get; set; }
    }

    public abstract class Window : Java.Lang.Object
    {
        public virtual View DecorView => default;
        public virtual WindowManagerLayoutParams Attributes { get; set; }
        public virtual void AddFlags(WindowManagerFlags flags) { }
        public virtual void SetFlags(WindowManagerFlags flags, WindowManagerFlags mask) { }
        public virtual void SetSoftInputMode(SoftInput mode) { }
        public virtual void SetLayout(int width, int height) { }
        public virtual void SetGravity(GravityFlags gravity) { }
    }

    public sealed class ViewTreeObserver : Java.Lang.Object
    {
        public interface IOnGlobalLayoutListener { void OnGlobalLayout(); }
        public interface IOnGlobalFocusChangeListener { void OnGlobalFocusChanged(View oldFocus, View newFocus); }
        /// <summary>
        /// Listeners are dropped here and never called; Android calls them when the view tree's
        /// layout or focus changes.
        /// </summary>
        public void AddOnGlobalLayoutListener(IOnGlobalLayoutListener listener) { }
        public void AddOnGlobalFocusChangeListener(IOnGlobalFocusChangeListener listener) { }

    }

    public class LayoutInflater : Java.Lang.Object
    {
        public virtual View Inflate(int resource, ViewGroup root) => default;
        public virtual View Inflate(int resource, ViewGroup root, bool attachToRoot) => default;
    }

    public class View : Java.Lang.Object
    {
        public View(Context context) { }
        public View(Context context, IAttributeSet attrs) { }
        public View(Context context, IAttributeSet attrs, int defStyleAttr) { }
        public View(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) { }

        public interface IOnTouchListener { bool OnTouch(View v, MotionEvent e); }
        public interface IOnKeyListener { bool OnKey(View v, Keycode keyCode, KeyEvent e); }
        public class LongClickEventArgs : EventArgs
        {
            public bool Handled { get; set; }
        }

        public class FocusChangeEventArgs : EventArgs
        {
            public bool HasFocus => default;
        }

        public class ViewAttachedToWindowEventArgs : EventArgs
        {
        }

        public event EventHandler<ViewAttachedToWindowEventArgs> ViewAttachedToWindow;

        public class TouchEventArgs : EventArgs
        {
            public bool Handled { get; set; }
            public MotionEvent Event => default;
        }

        public event EventHandler Click;
        public event EventHandler<LongClickEventArgs> LongClick;
        public event EventHandler<FocusChangeEventArgs> FocusChange;
        public event EventHandler<TouchEventArgs> Touch;

        public virtual Context Context => default;
        public virtual ViewStates Visibility { get; set; }
        /// <summary>
        /// Enabled starts false here, and Alpha, ScaleX and ScaleY start at 0; an Android view
        /// starts enabled, fully opaque and at scale 1.
        /// </summary>
        public virtual bool Enabled { get; set; }
        public virtual bool Focusable { get; set; }
        public virtual bool FocusableInTouchMode { get; set; }
        public virtual bool Clickable { get; set; }
        public virtual bool LongClickable { get; set; }
        public virtual bool HasFocus => default;
        public virtual int Id { get; set; }
        public virtual float Alpha { get; set; }
        public virtual float ScaleX { get; set; }
        public virtual float ScaleY { get; set; }
        public virtual TextAlignment TextAlignment { get; set; }
        public virtual Android.Graphics.Drawables.Drawable Foreground { get; set; }
        public virtual bool IsAttachedToWindow => default;
        /// <summary>
        /// Sizes, paddings and the minimum height read 0 here, and SetMinimumHeight is ignored;
        /// Android gives the laid-out or set values.
        /// </summary>
        public virtual int MinimumHeight => default;
        public virtual void SetMinimumHeight(int minHeight) { }
        public virtual int Width => default;
        public virtual int Height => default;
        public virtual int PaddingLeft => default;
        public virtual int PaddingTop => default;
        public virtual int PaddingRight => default;
        public virtual int PaddingBottom => default;
        public virtual int MeasuredWidth => default;
        public virtual Android.Graphics.Drawables.Drawable Background { get; set; }
        public virtual ViewGroup.LayoutParams LayoutParameters { get; set; }
        public virtual IViewParent Parent => default;
        public virtual Android.Content.Res.Resources Resources => default;
        public virtual ViewTreeObserver ViewTreeObserver => default;
        public virtual IBinder WindowToken => default;
        public virtual T FindViewById<T>(int id) where T : View => default;
        public virtual View FindViewById(int id) => default;
        public virtual bool RequestFocus() => default;
        public virtual bool RequestFocus(FocusSearchDirection direction, Rect previouslyFocusedRect) => default;
        public virtual void ClearFocus() { }
        public virtual void SetPadding(int left, int top, int right, int bottom) { }
        public virtual void SetBackgroundColor(Color color) { }
        public virtual void SetBackgroundResource(int resid) { }
        public virtual void SetOnTouchListener(IOnTouchListener l) { }
        public virtual void SetOnKeyListener(IOnKeyListener l) { }
        /// <summary>
        /// Post never runs the action and gives false here; Android queues it on the UI thread and
        /// gives true once queued.
        /// </summary>
        public virtual bool Post(Action action) => default;
        public virtual void RequestLayout() { }
        public virtual bool OnTouchEvent(MotionEvent e) => default;
        /// <summary>
        /// Gives 0 on each call here; Android hands out a fresh id each time.
        /// </summary>
        public static int GenerateViewId() => default;
        protected virtual void OnAttachedToWindow() { }
        protected virtual void OnDetachedFromWindow() { }
        protected virtual void OnFinishInflate() { }
        protected virtual void OnConfigurationChanged(Android.Content.Res.Configuration newConfig) { }
        protected virtual void OnFocusChanged(bool gainFocus, FocusSearchDirection direction, Rect previouslyFocusedRect) { }
    }

    public interface IViewParent : Android.Runtime.IJavaObject
    {
        IViewParent Parent { get; }
    }

    public interface IBinder { }

    public class ViewGroup : View, IViewParent, IViewManager
    {
        public ViewGroup(Context context) : base(context) { }
        public ViewGroup(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public ViewGroup(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        public ViewGroup(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;

            /// <summary>
            /// Both constructors ignore their arguments here, so Width and Height start at 0;
            /// Android keeps the given or copied sizes.
            /// </summary>
            public LayoutParams(int width, int height) { }
            public LayoutParams(LayoutParams source) { }
            public int Width { get; set; }
            public int Height { get; set; }
        }

        public class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(int width, int height) : base(width, height) { }
            public MarginLayoutParams(LayoutParams source) : base(source) { }
            public int LeftMargin { get; set; }
            public int RightMargin { get; set; }
            /// <summary>
            /// Ignores its margins here; Android sets all four.
            /// </summary>
            public void SetMargins(int left, int top, int right, int bottom) { }
        }

        /// <summary>
        /// No child list is kept here: ChildCount is 0 and GetChildAt gives null whatever AddView
        /// was called with.
        /// </summary>
        public virtual int ChildCount => default;
        public virtual View GetChildAt(int index) => default;
        public virtual void AddView(View child) { }
        public virtual void AddView(View child, int index) { }
        public virtual void AddView(View child, LayoutParams @params) { }
        public virtual void AddView(View child, int index, LayoutParams @params) { }
        public virtual void RemoveView(View view) { }
        public virtual void UpdateViewLayout(View view, LayoutParams @params) { }
        public virtual void RemoveAllViews() { }
        public virtual bool ClipChildren { get; set; }
        public virtual bool ClipToPadding { get; set; }
    }
}

namespace Android.Views.InputMethods
{
    [Flags]
    public enum ShowFlags { Implicit = 1, Forced = 2 }

    [Flags]
    public enum HideSoftInputFlags { None = 0, ImplicitOnly = 1, NotAlways = 2 }

    public class InputMethodManager : Java.Lang.Object
    {
        public bool ShowSoftInput(View view, ShowFlags flags) => default;
        public bool HideSoftInputFromWindow(IBinder windowToken, HideSoftInputFlags flags) => default;
    }
}
