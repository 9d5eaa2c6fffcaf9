/*
 * Shared base for the single-sale containers list fragments. It inflates and binds the containers
 * list layout and adds a refresh menu action that hides the keyboard and asks the parent view
 * model to reload the containers.
 */
using Android.Views;
using EasyStorage.Mobile.Android.Infrastructure.BaseFragments;
using EasyStorage.Mobile.Android.Infrastructure.Menu;
using EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.ViewModels.SingleSale.TabsView;
using MvvmCross.Platforms.Android.Binding.BindingContext;

namespace EasyStorage.Mobile.Android.Modules.Control.Control.ControlView.Fragments.SingleSale.Base;

public class SaleContainersListViewBaseFragment<T> : FragmentBase<T> where T : ControlSingleSaleContainersListViewModel
{
    protected override View InflateAndSetTitle()
    {
        var view = this.BindingInflate(Resource.Layout.control_single_sale_containers_list_view, null);

        return view;
    }

    protected override EasyStorageMenuConfiguration ConfigureEasyStorageMenu()
    {
        return new EasyStorageMenuConfiguration((menu, inflater) =>
        {
            inflater.Inflate(Resource.Menu.refresh, menu);
            
        }, item =>
        {
            // The item is reported as handled even when ParentViewModel is null and no reload
            // happens; other items return false so they reach other handlers.
            if (item.ItemId == Resource.Id.refresh_action)
            {
                ViewModel.HideKeyboard();
                ViewModel.ParentViewModel?.RefreshContainers();
                return true;
            }
            
            return false;
        });
    }
}
