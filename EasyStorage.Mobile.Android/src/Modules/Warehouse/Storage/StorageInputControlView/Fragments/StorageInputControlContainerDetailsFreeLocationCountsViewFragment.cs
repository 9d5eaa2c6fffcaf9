/*
 * Android fragment that shows the free location counts view model inside the main page's content
 * container, inflating its layout with data binding and forwarding the device back press to the
 * parent view model.
 */
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using EasyStorage.Mobile.Android.Infrastructure.BaseFragments;
using EasyStorage.Mobile.Core.Modules.Other.MainView.ViewModels;
using EasyStorage.Mobile.Core.Modules.Warehouse.Storage.StorageInputControlView.ViewModels;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using System;
using MvvmCross.Base;

namespace EasyStorage.Mobile.Android.Modules.Warehouse.Storage.StorageInputControlView.Fragments
{
    [MvxFragmentPresentation(typeof(MainViewModel), Resource.Id.content_page, true)]
    [Register("EasyStorage.Mobile.Android.Modules.Warehouse.Storage.StorageInputControlView.Fragments.StorageInputControlContainerDetailsFreeLocationCountsViewFragment")]
    public class StorageInputControlContainerDetailsFreeLocationCountsViewFragment : FragmentBase<StorageInputControlContainerDetailsFreeLocationCountsViewModel>, IFragmentWithBackButtonImplementationBase
    {
        protected override View InflateAndSetTitle()
        {
            // Passing null as the parent means this call does not attach the inflated view to any
            // container.
            var view = this.BindingInflate(Resource.Layout.StorageInputContainerDetailsFreeLocationCountsViewFragment, null);
            return view;
        }

        public void BackPressed(Action backPressedActivityImpl)
        {
            // The activity's back action is passed on unchanged, so ParentViewModel must be set
            // before the user presses back.
            ViewModel.ParentViewModel.OnBackPressed(backPressedActivityImpl);
        }
    }
}
