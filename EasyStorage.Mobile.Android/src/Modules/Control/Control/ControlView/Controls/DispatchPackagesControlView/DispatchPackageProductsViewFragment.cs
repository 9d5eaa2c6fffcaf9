/*
 * Shows the product list of a dispatch package. It inflates a bound layout and then adds dividers
 * between the rows of its recycler list.
 */
using Android.Runtime;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using EasyStorage.Mobile.Core.Infrastructure.Extensions;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;
using EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.Controls.DispatchPackagesControlView;
using EasyStorage.Mobile.Core.Infrastructure.ServiceLocator;
using EasyStorage.Mobile.Core.Modules.Other.MainView.ViewModels;
using MvvmCross.Binding;
using MvvmCross.Platforms.Android.Views.ViewPager;
using EasyStorage.Mobile.Android.Infrastructure.BaseFragments;

namespace EasyStorage.Mobile.Android.Modules.Control.Control.ControlView.Controls.DispatchPackagesControlView
{
    /// <summary>
    /// The fragment is presented inside the MainViewModel host, in the mainContent container. It is
    /// added to the back stack, so Back returns to the previous screen.
    /// </summary>
    [MvxFragmentPresentation(typeof(MainViewModel), Resource.Id.mainContent, addToBackStack: true)]
    [Register("EasyStorage.Mobile.Android.Modules.Control.Control.ControlView.Controls.DispatchPackagesControlView")]
    public class DispatchPackageProductsViewFragment : FragmentBase<DispatchPackageProductsViewModel>
    {
        /// <summary>
        /// BindingInflate builds the layout with MvvmCross bindings to this fragment's view model.
        /// No parent is passed, so the view is returned unattached.
        /// </summary>
        protected override View InflateAndSetTitle()
        {
            var view = this.BindingInflate(Resource.Layout.control_dispatchpackages_packageproducts, null);

            return view;
        }

        protected override void FindAndConfigureControls()
        {
            // This reads this.View, so it must run after the inflated view is attached to the
            // fragment. The layout must also contain productStatsList, or the next line has
            // nothing to decorate.
            var productStatsList = this.View.FindViewById<MvvmCross.DroidX.RecyclerView.MvxRecyclerView>(Resource.Id.productStatsList);
            // A vertical DividerItemDecoration draws a line between consecutive rows of the
            // vertically scrolling list.
            productStatsList.AddItemDecoration(new DividerItemDecoration(Context, DividerItemDecoration.Vertical));
        }
    }
}
