/*
 * Storage products selection screen in the main navigation host. It inflates its bound layout and
 * sets the storage product select title. On each view initialization it starts loading storage
 * delivery products without waiting for them.
 */
using System.Threading.Tasks;
using Android.Views;
using EasyStorage.Mobile.Android.Infrastructure.BaseFragments;
using EasyStorage.Mobile.Core.Modules.Other.MainView.ViewModels;
using EasyStorage.Mobile.Core.Modules.Purchase.Delivery.DeliveryProcessView.ViewModels;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace EasyStorage.Mobile.Android.Modules.Purchase.Delivery.DeliveryProcessView.Fragments
{
    [MvxFragmentPresentation(
        ActivityHostViewModelType = typeof(MainViewModel),
        FragmentContentId = Resource.Id.nav_host_fragment,
        IsCacheableFragment = true)]
    public class DeliveryProcessStorageProductsViewFragment : FragmentBase<DeliveryProcessStorageProductsViewModel>
    {
        protected override View InflateAndSetTitle()
        {
            var view = this.BindingInflate(Resource.Layout.fragment_delivery_process_storage_products_view, null);
            // Fixed title for this standalone screen.
            SetTitle(Resource.String.storageProductSelect);
            return view;
        }

        protected override Task InitializeViewObsoleteInFuture(bool isAlreadyInitialized)
        {
            //This line intentionally is not awaited
            ViewModel.GetStorageDeliveryProducts().ConfigureAwait(false);

            // Returns immediately, so the screen appears before products arrive; the load's task
            // is discarded.
            return Task.CompletedTask;
        }
    }
}
