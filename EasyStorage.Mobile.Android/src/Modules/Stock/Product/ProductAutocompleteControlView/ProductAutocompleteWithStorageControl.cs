/*
 * Extends the product autocomplete control with a storage selection. Storage and StoragesCache
 * pass straight through to the view model. Their change events are added to the base class's
 * two-way binding list, so external bindings can follow both values along with the inherited
 * product bindings.
 */
using Android.Content;
using Android.Util;
using EasyStorage.Mobile.Android.Infrastructure.BaseControl;
using EasyStorage.Mobile.Core.Models.Storage;
using EasyStorage.Mobile.Core.Modules.Stock.Products.ProductAutocompleteWithStorageControlView.ViewModels;
using MvvmCross.ViewModels;

namespace EasyStorage.Mobile.Android.Modules.Stock.Product.ProductAutocompleteControlView
{
    public class ProductAutocompleteWithStorageControl : ProductAutocompleteBaseControl<ProductAutocompleteInputWithStorageViewModel>
    {
        public event EventHandler StorageChanged;
        public event EventHandler StoragesCacheChanged;

        /// <summary>
        /// Hides the base member so that bindings use this storage-aware view model's value.
        /// </summary>
        public new StorageAutocompleteItemModel Storage
        {
            get => ViewModel.Storage;
            set => ViewModel.Storage = value;
        }

        public new MvxObservableCollection<StorageAutocompleteItemModel> StoragesCache
        {
            get => ViewModel.StoragesCache;
            set => ViewModel.StoragesCache = value;
        }

        protected override List<TwoWayBindingPropertyChangedConfigurationModel> ConfigureExternalPropertyChangedBindings()
        {
            // Appends to the base list instead of replacing it, which keeps the inherited product
            // bindings working.
            List<TwoWayBindingPropertyChangedConfigurationModel> configurationModels = base.ConfigureExternalPropertyChangedBindings();
            configurationModels.Add(new TwoWayBindingPropertyChangedConfigurationModel(nameof(Storage), () => StorageChanged, false));
            configurationModels.Add(new TwoWayBindingPropertyChangedConfigurationModel(nameof(StoragesCache), () => StoragesCacheChanged, false));
            return configurationModels;
        }

        /// <summary>
        /// The body is empty because the base constructor does all the setup.
        /// </summary>
        public ProductAutocompleteWithStorageControl(Context? context, IAttributeSet? attrs) : base(context, attrs)
        {

        }
    }
}
