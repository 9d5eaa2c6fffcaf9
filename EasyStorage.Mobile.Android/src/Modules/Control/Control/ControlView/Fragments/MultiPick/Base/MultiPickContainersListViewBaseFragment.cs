/*
 * Supplies the shared view and menu for the multi-pick containers list screens. It inflates and
 * binds the containers list layout and keeps a reference to its operation type selector. It also
 * adds a refresh action that hides the keyboard and asks the parent view model to reload the
 * containers.
 */
using Android.Runtime;
using Android.Views;
using EasyStorage.Mobile.Android.Infrastructure.BaseFragments;
using EasyStorage.Mobile.Android.Infrastructure.Components;
using EasyStorage.Mobile.Android.Infrastructure.Menu;
using EasyStorage.Mobile.Android.Modules.Other.ActionButtonControlView;
using EasyStorage.Mobile.Android.Modules.Stock.PickerLocationOperation.PickerLocationOperationControlView;
using EasyStorage.Mobile.Android.Modules.Stock.Product.ProductAutocompleteControlView;
using EasyStorage.Mobile.Core.Infrastructure.ServiceLocator;
using EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.ViewModels.MultiPick.TabsView;
using EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.SingleSale.Controls;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Plugin.Messenger;

namespace EasyStorage.Mobile.Android.Modules.Control.Control.ControlView.Fragments.MultiPick.Base;

public class MultiPickContainersListViewBaseFragment<T> : FragmentBase<T> where T : ControlMultiPickContainersListViewModel
{
    private PickerLocationOperationSelectionControl _operationSelectionControl;
    
    protected override View InflateAndSetTitle()
    {
        // Passing null as the root leaves the inflated view unattached, so the fragment machinery
        // can attach it once the view is returned.
        var view = this.BindingInflate(Resource.Layout.control_multi_pick_containers_list_view, null);
        // The null-forgiving operator only silences the compiler; if BindingInflate returned null,
        // this FindViewById call would throw.
        _operationSelectionControl = view!.FindViewById<PickerLocationOperationSelectionControl>(Resource.Id.operation_type);
        return view;
    }

    protected override EasyStorageMenuConfiguration ConfigureEasyStorageMenu()
    {
        return new EasyStorageMenuConfiguration((menu, inflater) =>
        {
            inflater.Inflate(Resource.Menu.refresh, menu);
            
        }, item =>
        {
            // The refresh item is reported as handled even when ParentViewModel is null and
            // nothing reloads; any other item returns false so other handlers can process it.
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
