/*
 * Lets the user pick several products, with optional quantities, through an inner product
 * autocomplete control. Most properties pass directly to the view model. ProductsSelected converts
 * between external models, used by bindings, and internal models, which carry the view model's
 * delete and product-info callbacks. ConfigureExternalPropertyChangedBindings pairs each bindable
 * property with its change event. FindAndConfigureControls looks up the inner control and keeps
 * its quantity input in step with PerItemProductScanRequired.
 */
using Android.Content;
using Android.Util;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using EasyStorage.Mobile.Android.Infrastructure.BaseControl;
using EasyStorage.Mobile.Core.Infrastructure.Extensions;
using EasyStorage.Mobile.Core.Models.Product;
using EasyStorage.Mobile.Core.Models.Storage;
using EasyStorage.Mobile.Core.Modules.Stock.Products.ProductAutocompleteControlView.ViewModels;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using static EasyStorage.Mobile.Core.Modules.Stock.Products.ProductAutocompleteControlView.ViewModels.ProductsAutocompleteViewModel;

namespace EasyStorage.Mobile.Android.Modules.Stock.Product.ProductAutocompleteControlView
{
    public class ProductsAutocompleteControl : BaseBindableControl<ProductsAutocompleteViewModel>
    {
        public event EventHandler ProductsSelectedChanged;
        public event EventHandler AllowedProductsChanged;
        public event EventHandler OwnerIdChanged;
        public event EventHandler ProductsCacheChanged;
        public event EventHandler PerItemProductScanRequiredChanged;


        /// <summary>
        /// Each read builds a new collection of new external models, so changing the returned
        /// collection does not change the view model's selection.
        /// </summary>
        public new MvxObservableCollection<ProductSelectedExternalModel>? ProductsSelected
        {
            get
        {
                if (ViewModel.ProductsSelected == null)
                {
                    return null;    
                }
                else
                {
                    return ViewModel.ProductsSelected.Select(p => new ProductSelectedExternalModel(p.Id, p.DisplayName, p.Quantity)).ToList().ToObservableCollection();
                }
            }
            set
            {
                // Assigning null clears the selection, because the null-conditional stops the
                // whole chain and stores null. Any other value is rebuilt as internal models, and
                // the assignment runs inside DisableSounds.
                ViewModel.DisableSounds(() =>
                {
                    ViewModel.ProductsSelected = value?.Select(p =>
                    new ProductSelectedInternalModel(p.Id, p.DisplayName, p.Quantity, ViewModel.DeleteProduct, ViewModel.ShowProductInfo, ViewModel.BaseClassAggregatedService)
                    ).ToList().ToObservableCollection();
                });
            }
        }

        public new MvxObservableCollection<AllowedProductModel> AllowedProducts
        {
            get => ViewModel.AllowedProducts;
            set => ViewModel.AllowedProducts = value;
        }


        public new Guid OwnerId
        {
            get => ViewModel.OwnerId;
            set => ViewModel.OwnerId = value;
        }

        public new MvxObservableCollection<ProductAutocompleteItemModel> ProductsCache
        {
            get => ViewModel.ProductsCache;
            set => ViewModel.ProductsCache = value;
        }

        private ProductAutocompleteControl _productAutocompleteControl;

        protected override void FindAndConfigureControls()
        {
            _productAutocompleteControl = FindViewById<ProductAutocompleteControl>(Resource.Id.product_autocomplete_product_autocomplete_control);
            // The inner control must be found first, since the watcher writes to it whenever
            // PerItemProductScanRequired changes.
            ViewModel.WatchProperty(nameof(ViewModel.PerItemProductScanRequired), () => _productAutocompleteControl.IncludeProductQuantity = ViewModel.PerItemProductScanRequired, false);
        }

        public new bool PerItemProductScanRequired
        {
            get => ViewModel.PerItemProductScanRequired;
            set
                => ViewModel.PerItemProductScanRequired = value;
        }

        protected override List<TwoWayBindingPropertyChangedConfigurationModel> ConfigureExternalPropertyChangedBindings()
        {
            // ProductsSelected is the only entry created with the flag set to true; every other
            // entry passes false.
            return new()
            {
                new TwoWayBindingPropertyChangedConfigurationModel(nameof(ProductsSelected), () => ProductsSelectedChanged, true),
                new TwoWayBindingPropertyChangedConfigurationModel(nameof(AllowedProducts), () => AllowedProductsChanged, false),
                new TwoWayBindingPropertyChangedConfigurationModel(nameof(OwnerId), () => OwnerIdChanged, false),
                new TwoWayBindingPropertyChangedConfigurationModel(nameof(ProductsCache), () => ProductsCacheChanged, false),
                new TwoWayBindingPropertyChangedConfigurationModel(nameof(PerItemProductScanRequired), () => PerItemProductScanRequiredChanged, false),
            };
        }

        /// <summary>
        /// Focus requests go to the inner autocomplete rather than to this wrapper.
        /// </summary>
        protected override View GetViewToFocusWhenFocusRequested()
            => _productAutocompleteControl;

        /// <summary>
        /// The product-list layout is passed to the base class, which inflates it before
        /// FindAndConfigureControls can find the inner control.
        /// </summary>
        public ProductsAutocompleteControl(Context? context, IAttributeSet? attrs) : base(context, attrs, Resource.Layout.view_product_autocomplete_product_list)
        {
        }
    }
}
