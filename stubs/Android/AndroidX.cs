// Compile-only stand-in of AndroidX (Fragment, AppCompat, Core, Lifecycle, ViewPager, RecyclerView, ConstraintLayout,
// DrawerLayout, CardView) for 002: only what 002 uses.
using Android.Content;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace AndroidX.Lifecycle
{
    public interface ILifecycleOwner { }

    public abstract class Lifecycle : Java.Lang.Object
    {
        public sealed class State : Java.Lang.Object
        {
            /// <summary>
            /// Resumed gives null in this stub, unlike AndroidX, where it is a fixed State
            /// instance.
            /// </summary>
            public static State Resumed => default;
        }
    }
}

namespace AndroidX.Core.View
{
    public interface IMenuProvider
    {
        void OnCreateMenu(IMenu menu, MenuInflater menuInflater);
        bool OnMenuItemSelected(IMenuItem menuItem);
    }

    public interface IMenuHost
    {
        void AddMenuProvider(IMenuProvider provider, AndroidX.Lifecycle.ILifecycleOwner owner, AndroidX.Lifecycle.Lifecycle.State state);
    }

    public static class GravityCompat
    {
        public const int Start = 8388611;
        public const int End = 8388613;
    }
}

namespace AndroidX.Core.Content
{
    public class ContextCompat : Java.Lang.Object
    {
        public static int GetColor(Context context, int id) => default;
        public static Android.Graphics.Drawables.Drawable GetDrawable(Context context, int id) => default;
        /// <summary>
        /// Gives 0 in this stub, which is the value Android uses for a granted permission, so every
        /// permission check here reports granted; GetColor gives 0 and GetDrawable null as well.
        /// </summary>
        public static int CheckSelfPermission(Context context, string permission) => default;
    }

    public class FileProvider : Java.Lang.Object
    {
        public static Android.Net.Uri GetUriForFile(Context context, string authority, Java.IO.File file) => default;
    }
}

namespace AndroidX.Core.App
{
    public class ActivityCompat : AndroidX.Core.Content.ContextCompat
    {
        /// <summary>
        /// Does nothing here: no request is shown and no result callback follows, unlike Android.
        /// </summary>
        public static void RequestPermissions(Android.App.Activity activity, string[] permissions, int requestCode) { }
    }
}

namespace AndroidX.Fragment.App
{
    public class Fragment : Java.Lang.Object, AndroidX.Lifecycle.ILifecycleOwner
    {
        public Fragment() { }
        public Fragment(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) { }
        public FragmentActivity Activity => default;
        public Context Context => default;
        public Android.Content.Res.Resources Resources => default;
        public View View => default;
        public Bundle Arguments { get; set; }
        public FragmentManager ChildFragmentManager => default;
        public FragmentManager FragmentManager => default;
        public AndroidX.Lifecycle.ILifecycleOwner ViewLifecycleOwner => default;
        public bool IsVisible => default;
        public string GetString(int resId) => default;
        public virtual void OnCreate(Bundle savedInstanceState) { }
        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => default;
        public virtual void OnViewCreated(View view, Bundle savedInstanceState) { }
        public virtual void OnViewStateRestored(Bundle savedInstanceState) { }
        public virtual void OnStart() { }
        public virtual void OnResume() { }
        public virtual void OnPause() { }
        public virtual void OnStop() { }
        public virtual void OnSaveInstanceState(Bundle outState) { }
        public virtual void OnDestroyView() { }
        public virtual void OnDestroy() { }
        public virtual void OnConfigurationChanged(Android.Content.Res.Configuration newConfig) { }
    }

    public class DialogFragment : Fragment, IDialogInterface
    {
        public DialogFragment() { }
        public Android.App.Dialog Dialog => default;
        public virtual Android.App.Dialog OnCreateDialog(Bundle savedInstanceState) => default;
        /// <summary>
        /// Show does nothing in this stub, so OnCreateDialog is never called and Dialog stays null.
        /// </summary>
        public virtual void Show(FragmentManager manager, string tag) { }
        public virtual void Dismiss() { }
    }

    public abstract class FragmentTransaction : Java.Lang.Object
    {
        public abstract FragmentTransaction Add(int containerViewId, Fragment fragment, string tag);
        public abstract FragmentTransaction Add(int containerViewId, Fragment fragment);
        public abstract FragmentTransaction Remove(Fragment fragment);
        public abstract FragmentTransaction AddToBackStack(string name);
        public abstract int Commit();
    }

    public abstract class FragmentManager : Java.Lang.Object
    {
        public const int PopBackStackInclusive = 1;
        public virtual IList<Fragment> Fragments => default;
        public virtual int BackStackEntryCount => default;
        public virtual bool IsStateSaved => default;
        /// <summary>
        /// Gives null in this stub, so a chained Add or Commit throws NullReferenceException;
        /// Fragments is null too, where AndroidX gives a list.
        /// </summary>
        public virtual FragmentTransaction BeginTransaction() => default;
        public virtual bool ExecutePendingTransactions() => default;
        public virtual bool PopBackStackImmediate() => default;
        public virtual bool PopBackStackImmediate(string name, int flags) => default;
    }

    public class FragmentActivity : AndroidX.Activity.ComponentActivity
    {
        public FragmentActivity() { }
        public virtual FragmentManager SupportFragmentManager => default;
    }
}

namespace AndroidX.Activity
{
    public sealed class OnBackPressedDispatcher : Java.Lang.Object
    {
        public void OnBackPressed() { }
    }

    public class ComponentActivity : Android.App.Activity, AndroidX.Lifecycle.ILifecycleOwner, AndroidX.Core.View.IMenuHost
    {
        public OnBackPressedDispatcher OnBackPressedDispatcher => default;
        public void AddMenuProvider(AndroidX.Core.View.IMenuProvider provider, AndroidX.Lifecycle.ILifecycleOwner owner, AndroidX.Lifecycle.Lifecycle.State state) { }
    }
}

namespace AndroidX.AppCompat.App
{
    public abstract class ActionBar : Java.Lang.Object
    {
        public virtual string Title { get; set; }
        public virtual void SetTitle(int resId) { }
        public virtual void SetSubtitle(int resId) { }
        public virtual void SetDisplayHomeAsUpEnabled(bool showHomeAsUp) { }
        public virtual void SetHomeButtonEnabled(bool enabled) { }
        public virtual void SetHomeAsUpIndicator(int resId) { }
    }

    public class AppCompatActivity : AndroidX.Fragment.App.FragmentActivity
    {
        public AppCompatActivity() { }
        /// <summary>
        /// Stays null even after SetSupportActionBar, which does nothing here, while AppCompat
        /// returns an action bar once a toolbar is set.
        /// </summary>
        public virtual ActionBar SupportActionBar => default;
        public virtual void SetSupportActionBar(AndroidX.AppCompat.Widget.Toolbar toolbar) { }
    }
}

namespace AndroidX.AppCompat.Widget
{
    public class Toolbar : ViewGroup
    {
        public Toolbar(Context context) : base(context) { }
        public Toolbar(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public virtual string Title { get; set; }
    }

    public class SwitchCompat : CompoundButton
    {
        public SwitchCompat(Context context) : base(context) { }
        public SwitchCompat(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }
}

namespace AndroidX.AppCompat.Content.Res
{
    // 002 names this namespace in a using line only.
    public class AppCompatResources : Java.Lang.Object { }
}

namespace AndroidX.AppCompat.View.Menu
{
    // 002 names this namespace in a using line only.
    public class MenuBuilder : Java.Lang.Object { }
}

namespace AndroidX.ViewPager.Widget
{
    public abstract class PagerAdapter : Java.Lang.Object
    {
        /// <summary>
        /// Count is virtual and gives 0 here, while in AndroidX it is abstract and each adapter
        /// must supply it.
        /// </summary>
        public virtual int Count => default;
        public virtual Java.Lang.Object InstantiateItem(ViewGroup container, int position) => default;
        public virtual void SetPrimaryItem(ViewGroup container, int position, Java.Lang.Object @object) { }
        public virtual int GetItemPosition(Java.Lang.Object @object) => default;
        public virtual void NotifyDataSetChanged() { }
        public const int PositionNone = -2;
        public const int PositionUnchanged = -1;
    }

    public class ViewPager : ViewGroup
    {
        public ViewPager(Context context) : base(context) { }
        public ViewPager(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public interface IOnPageChangeListener
        {
            void OnPageScrollStateChanged(int state);
            void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels);
            void OnPageSelected(int position);
        }

        public virtual PagerAdapter Adapter { get; set; }
        public virtual int OffscreenPageLimit { get; set; }
        public virtual void SetCurrentItem(int item, bool smoothScroll) { }
        public virtual void AddOnPageChangeListener(IOnPageChangeListener listener) { }
    }

    public class PagerTitleStrip : ViewGroup
    {
        public PagerTitleStrip(Context context) : base(context) { }
    }

    public class PagerTabStrip : PagerTitleStrip
    {
        public PagerTabStrip(Context context) : base(context) { }
    }
}

namespace AndroidX.RecyclerView.Widget
{
    public class RecyclerView : ViewGroup
    {
        public RecyclerView(Context context) : base(context) { }
        public RecyclerView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public RecyclerView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }

        public abstract class LayoutManager : Java.Lang.Object
        {
        }

        public abstract class Adapter : Java.Lang.Object
        {
            /// <summary>
            /// ItemCount gives 0 here, while in AndroidX it is abstract; NotifyDataSetChanged does
            /// nothing.
            /// </summary>
            public virtual int ItemCount => default;
            public void NotifyDataSetChanged() { }
        }

        public abstract class ItemDecoration : Java.Lang.Object { }

        public abstract class OnScrollListener : Java.Lang.Object
        {
            public virtual void OnScrolled(RecyclerView recyclerView, int dx, int dy) { }
        }

        public virtual LayoutManager GetLayoutManager() => default;
        public virtual void SetLayoutManager(LayoutManager layout) { }
        public virtual Adapter GetAdapter() => default;
        public virtual void AddItemDecoration(ItemDecoration decor) { }
        public virtual void AddOnScrollListener(OnScrollListener listener) { }
        public virtual void RemoveOnScrollListener(OnScrollListener listener) { }
    }

    public class LinearLayoutManager : RecyclerView.LayoutManager
    {
        public const int Horizontal = 0;
        public const int Vertical = 1;
        public LinearLayoutManager(Context context) { }
        public LinearLayoutManager(Context context, int orientation, bool reverseLayout) { }
        /// <summary>
        /// Gives 0 in this stub, whereas AndroidX gives -1 when no item is visible.
        /// </summary>
        public virtual int FindFirstVisibleItemPosition() => default;
        public virtual int ItemCount => default;
    }

    public class DividerItemDecoration : RecyclerView.ItemDecoration
    {
        public const int Horizontal = 0;
        public const int Vertical = 1;
        public DividerItemDecoration(Context context, int orientation) { }
    }
}

namespace AndroidX.ConstraintLayout.Widget
{
    public class ConstraintLayout : ViewGroup
    {
        public ConstraintLayout(Context context) : base(context) { }
        public ConstraintLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public ConstraintLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }

        public new class LayoutParams : MarginLayoutParams
        {
            public const int ChainPacked = 2;
            public LayoutParams(int width, int height) : base(width, height) { }
            public LayoutParams(ViewGroup.LayoutParams source) : base(source) { }
        }
    }

    public class ConstraintSet : Java.Lang.Object
    {
        public const int ParentId = 0;
        public const int Start = 6;
        public const int End = 7;
        public const int Top = 3;
        public const int Bottom = 4;
        /// <summary>
        /// Connect and ApplyTo do nothing in this stub, so no constraint reaches the layout.
        /// </summary>
        public void Connect(int startID, int startSide, int endID, int endSide) { }
        public void ApplyTo(ConstraintLayout constraintLayout) { }
    }

    public abstract class ConstraintHelper : View
    {
        public ConstraintHelper(Context context) : base(context) { }
        public virtual void SetReferencedIds(int[] ids) { }
    }

    public abstract class VirtualLayout : ConstraintHelper
    {
        public VirtualLayout(Context context) : base(context) { }
    }
}

namespace AndroidX.ConstraintLayout.Helper.Widget
{
    public class Flow : AndroidX.ConstraintLayout.Widget.VirtualLayout
    {
        public const int WrapChain = 2;
        public const int ChainPacked = 2;
        public Flow(Context context) : base(context) { }
        public virtual void SetWrapMode(int mode) { }
        public virtual void SetHorizontalStyle(int style) { }
        public virtual void SetHorizontalBias(float bias) { }
    }
}

namespace AndroidX.DrawerLayout.Widget
{
    public class DrawerLayout : ViewGroup
    {
        public DrawerLayout(Context context) : base(context) { }
        public DrawerLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public class DrawerStateChangedEventArgs : EventArgs
        {
        }

        public event EventHandler<DrawerStateChangedEventArgs> DrawerStateChanged;
        /// <summary>
        /// OpenDrawer and CloseDrawers do nothing here, and DrawerStateChanged is never raised.
        /// </summary>
        public virtual void OpenDrawer(int gravity) { }
        public virtual void CloseDrawers() { }
    }
}

namespace AndroidX.CardView.Widget
{
    public class CardView : FrameLayout
    {
        public CardView(Context context) : base(context) { }
        public CardView(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }
}
