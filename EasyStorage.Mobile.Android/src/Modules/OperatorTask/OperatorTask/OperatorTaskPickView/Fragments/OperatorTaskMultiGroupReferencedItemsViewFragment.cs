/*
 * Shows the multi-pick fulfil layout as one page of the operator task view pager hosted by the
 * main view model, and fills it with referenced items. Inflation binds the layout to
 * OperatorTaskMultiPickSalesListViewModel and sets the pick title. InitializeView then awaits
 * GetReferencedItems, so the page has its items only after that call completes.
 */
using Android.Runtime;
using Android.Views;
using EasyStorage.Mobile.Android.Infrastructure.BaseFragments;
using EasyStorage.Mobile.Core.Modules.Other.MainView.ViewModels;
using EasyStorage.Mobile.Core.Modules.OperatorTask.OperatorTask.OperatorTaskPickView.ViewModels;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using System.Threading.Tasks;

namespace EasyStorage.Mobile.Android.Modules.OperatorTask.OperatorTask.OperatorTaskPickView.Fragments
{
    /// <summary>
    /// Placed as a page inside the OperatorTaskViewPager pager under the main activity, not pushed
    /// onto the fragment root holder.
    /// </summary>
    [MvxViewPagerFragmentPresentation(ViewPagerResourceId = Resource.Id.OperatorTaskViewPager, ActivityHostViewModelType = typeof(MainViewModel))]
    [Register("EasyStorage.Mobile.Android.Modules.OperatorTask.OperatorTaskPickView.Fragments.OperatorTaskMultiGroupReferencedItemsViewFragment")]
    public class OperatorTaskMultiGroupReferencedItemsViewFragment : FragmentBase<OperatorTaskMultiPickSalesListViewModel>
    {
        protected override View InflateAndSetTitle()
        {
            // Bind your main layout XML to the view
            var view = this.BindingInflate(Resource.Layout.fragment_Operator_Task_Multi_Pick_Fulfill, null);

            // Set the fragment title
            SetTitle(Resource.String.Operator_Task_Pick_Title);

            return view;
        }

        protected override async Task InitializeView()
        {
            // Awaited so that any failure in loading the items surfaces from InitializeView
            // instead of being lost.
            await ViewModel.GetReferencedItems();
        }
    }
}
