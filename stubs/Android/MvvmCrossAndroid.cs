// Compile-only stand-in of MvvmCross's Android layer (MvvmCross.Platforms.Android.*, MvvmCross.DroidX.*) for 002:
// only the types and members 002 uses.
using Android.Content;
using Android.OS;
using Android.Util;
using Android.Views;
using AndroidX.Fragment.App;
using MvvmCross.Binding.BindingContext;
using MvvmCross.ViewModels;

namespace MvvmCross.Platforms.Android
{
    public interface IMvxAndroidCurrentTopActivity
    {
        global::Android.App.Activity Activity { get; }
    }

    public interface IMvxAndroidGlobals
    {
        Context ApplicationContext { get; }
    }
}

namespace MvvmCross.Platforms.Android.Core
{
    public abstract class MvxAndroidSetup<TApplication> where TApplication : class, IMvxApplication, new()
    {
        protected virtual System.Collections.Generic.IEnumerable<System.Reflection.Assembly> AndroidViewAssemblies => default;
        protected virtual IDictionary<string, string> ViewNamespaceAbbreviations => default;
        protected virtual MvvmCross.IoC.IMvxIoCProvider InitializeIoC() => default;
        protected virtual Microsoft.Extensions.Logging.ILoggerProvider CreateLogProvider() => default;
        protected virtual Microsoft.Extensions.Logging.ILoggerFactory CreateLogFactory() => default;
        protected virtual void PerformBootstrapActions() { }
        protected virtual MvvmCross.Platforms.Android.Presenters.IMvxAndroidViewPresenter CreateViewPresenter() => default;
        protected virtual void FillTargetFactories(MvvmCross.Binding.Bindings.Target.Construction.IMvxTargetBindingFactoryRegistry registry) { }
    }
}

namespace MvvmCross.Platforms.Android.Presenters
{
    public interface IMvxAndroidViewPresenter { }

    public class MvxAndroidViewPresenter : IMvxAndroidViewPresenter
    {
        public MvxAndroidViewPresenter(IEnumerable<System.Reflection.Assembly> androidViewAssemblies) { }
    }
}

namespace MvvmCross.Platforms.Android.Presenters.Attributes
{
    public enum MvxPopBackStack { None = 0, Inclusive = 1, ToMarked = 2 }

    public abstract class MvxBasePresentationAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class MvxActivityPresentationAttribute : MvxBasePresentationAttribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class MvxFragmentPresentationAttribute : MvxBasePresentationAttribute
    {
        /// <summary>
        /// Every argument is ignored in this stub, so the properties keep their type defaults
        /// (FragmentContentId 0, AddToBackStack false, PopBackStack None), unlike MvvmCross, which
        /// stores the given values.
        /// </summary>
        public MvxFragmentPresentationAttribute(Type activityHostViewModelType = null, int fragmentContentId = 16908290, bool addToBackStack = false,
            int enterAnimation = int.MinValue, int exitAnimation = int.MinValue, int popEnterAnimation = int.MinValue, int popExitAnimation = int.MinValue,
            int transitionStyle = int.MinValue, Type fragmentHostViewType = null, bool isCacheableFragment = false, string tag = null,
            string popBackStackImmediateName = "", MvxPopBackStack popBackStackImmediateFlag = MvxPopBackStack.Inclusive) { }

        public Type ActivityHostViewModelType { get; set; }
        public int FragmentContentId { get; set; }
        public bool AddToBackStack { get; set; }
        public bool IsCacheableFragment { get; set; }
        public MvxPopBackStack PopBackStack { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class MvxViewPagerFragmentPresentationAttribute : MvxFragmentPresentationAttribute
    {
        public MvxViewPagerFragmentPresentationAttribute() { }
        public string Title { get; set; }
        public int ViewPagerResourceId { get; set; }
    }
}

namespace MvvmCross.Platforms.Android.Views
{
    public interface IMvxAndroidView : MvvmCross.Binding.BindingContext.IMvxBindingContextOwner
    {
        IMvxViewModel ViewModel { get; set; }
    }

    public abstract class MvxAndroidApplication<TMvxAndroidSetup, TApplication> : global::Android.App.Application
        where TMvxAndroidSetup : MvvmCross.Platforms.Android.Core.MvxAndroidSetup<TApplication>, new()
        where TApplication : class, IMvxApplication, new()
    {
        protected MvxAndroidApplication() { }
        protected MvxAndroidApplication(IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) { }
    }

    public abstract class MvxActivity : AndroidX.AppCompat.App.AppCompatActivity, IMvxAndroidView
    {
        protected MvxActivity() { }
        public IMvxBindingContext BindingContext { get; set; }
        public IMvxViewModel ViewModel { get; set; }
        public object DataContext { get; set; }
    }

    public abstract class MvxActivity<TViewModel> : MvxActivity, IMvxAndroidView<TViewModel> where TViewModel : class, IMvxViewModel
    {
        public new TViewModel ViewModel { get; set; }
    }

    public interface IMvxAndroidView<TViewModel> : IMvxAndroidView where TViewModel : class, IMvxViewModel
    {
        new TViewModel ViewModel { get; set; }
    }

    public abstract class MvxStartActivity : MvxActivity
    {
    }
}

namespace MvvmCross.Platforms.Android.Views
{
    public interface IMvxFragmentView : MvvmCross.Binding.BindingContext.IMvxBindingContextOwner
    {
        IMvxViewModel ViewModel { get; set; }
    }

    public interface IMvxFragmentView<TViewModel> : IMvxFragmentView where TViewModel : class, IMvxViewModel
    {
        new TViewModel ViewModel { get; set; }
    }
}

namespace MvvmCross.Platforms.Android.Views.Fragments
{

    public class MvxFragment : Fragment, IMvxFragmentView
    {
        public MvxFragment() { }
        public MvxFragment(IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) { }
        public IMvxBindingContext BindingContext { get; set; }
        public IMvxViewModel ViewModel { get; set; }
        public object DataContext { get; set; }
    }

    public class MvxFragment<TViewModel> : MvxFragment, IMvxFragmentView<TViewModel> where TViewModel : class, IMvxViewModel
    {
        public new TViewModel ViewModel { get; set; }
    }

}

namespace MvvmCross.Platforms.Android.Views.ViewPager
{
    public class MvxViewPagerFragmentInfo
    {
        /// <summary>
        /// The arguments are ignored here, so Title and Request always give null.
        /// </summary>
        public MvxViewPagerFragmentInfo(string title, string tag, Type fragmentType, MvxViewModelRequest request) { }
        public string Title { get; }
        public MvxViewModelRequest Request { get; }
    }

    public class MvxCachingFragmentStatePagerAdapter : AndroidX.ViewPager.Widget.PagerAdapter
    {
        /// <summary>
        /// The fragment list is ignored and FragmentsInfo gives null in this stub.
        /// </summary>
        public MvxCachingFragmentStatePagerAdapter(Context context, FragmentManager fragmentManager, List<MvxViewPagerFragmentInfo> fragmentsInfo) { }
        public List<MvxViewPagerFragmentInfo> FragmentsInfo { get; }
    }
}

namespace MvvmCross.Platforms.Android.Binding.BindingContext
{
    public interface IMvxLayoutInflaterHolder
    {
        LayoutInflater LayoutInflater { get; }
    }

    public interface IMvxAndroidBindingContext : IMvxBindingContext, IMvxLayoutInflaterHolder
    {
        View BindingInflate(int resourceId, ViewGroup viewGroup);
    }

    public class MvxAndroidBindingContext : IMvxAndroidBindingContext
    {
        public MvxAndroidBindingContext(Context droidContext, IMvxLayoutInflaterHolder layoutInflaterHolder, object source = null) { }
        public object DataContext { get; set; }
        public LayoutInflater LayoutInflater => default;
        public View BindingInflate(int resourceId, ViewGroup viewGroup) => default;
    }

    public static class MvxBindingContextOwnerExtensions
    {
        /// <summary>
        /// Both overloads give null in this stub instead of inflating the layout and binding it.
        /// </summary>
        public static View BindingInflate(this IMvxBindingContextOwner owner, int resourceId, ViewGroup viewGroup) => default;
        public static View BindingInflate(this IMvxBindingContextOwner owner, int resourceId, ViewGroup viewGroup, bool attachToRoot) => default;
    }
}

namespace MvvmCross.Platforms.Android.Binding.Views
{
    public class MvxFilteringAdapter : Java.Lang.Object
    {
        public MvxFilteringAdapter(Context context) { }
    }

    public class MvxAutoCompleteTextView : global::Android.Widget.AutoCompleteTextView
    {
        public MvxAutoCompleteTextView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public MvxAutoCompleteTextView(Context context, IAttributeSet attrs, MvxFilteringAdapter adapter) : base(context, attrs) { }
        protected MvxAutoCompleteTextView(IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base(context: null) { }
    }

    public class MvxSpinner : global::Android.Widget.Spinner
    {
        public MvxSpinner(Context context, IAttributeSet attrs) : base(context) { }
        public int ItemTemplateId { get; set; }
    }
}

namespace MvvmCross.Platforms.Android.Binding.Target
{
    public abstract class MvxAndroidTargetBinding : MvvmCross.Binding.Bindings.Target.MvxConvertingTargetBinding
    {
        protected MvxAndroidTargetBinding(object target) : base(target) { }
    }

    public abstract class MvxAndroidTargetBinding<TTarget, TValue> : MvvmCross.Binding.Bindings.Target.MvxTargetBinding<TTarget, TValue> where TTarget : class
    {
        protected MvxAndroidTargetBinding(TTarget target) : base(target) { }
    }
}

namespace MvvmCross.DroidX.RecyclerView
{
    public class MvxRecyclerView : AndroidX.RecyclerView.Widget.RecyclerView
    {
        public MvxRecyclerView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public int ItemTemplateId { get; set; }
    }
}

namespace MvvmCross.DroidX.RecyclerView.ItemTemplates
{
    public interface IMvxTemplateSelector
    {
        int ItemTemplateId { get; set; }
        int GetItemViewType(object forItemObject);
        int GetItemLayoutId(int fromViewType);
    }

    public abstract class MvxTemplateSelector<TItem> : IMvxTemplateSelector where TItem : class
    {
        public int ItemTemplateId { get; set; }
        /// <summary>
        /// Gives 0 in this stub and never calls SelectItemViewType, whereas MvvmCross passes the
        /// item, cast to TItem, to SelectItemViewType.
        /// </summary>
        public int GetItemViewType(object forItemObject) => default;
        public abstract int GetItemLayoutId(int fromViewType);
        protected abstract int SelectItemViewType(TItem forItemObject);
    }
}
