/*
 * Extends the product autocomplete input so that a typed or scanned code is also matched against a
 * cached list of storages. The base view model calls MakeAdditionalSearch with the entered code,
 * and a match by barcode becomes the selected Storage.
 */
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;
using EasyStorage.Mobile.Core.Models.Storage;
using EasyStorage.Mobile.Core.Modules.Stock.Products.ProductAutocompleteControlView.ViewModels;
using MvvmCross.ViewModels;

namespace EasyStorage.Mobile.Core.Modules.Stock.Products.ProductAutocompleteWithStorageControlView.ViewModels;

public class ProductAutocompleteInputWithStorageViewModel : ProductAutocompleteInputViewModel
{
    private StorageAutocompleteItemModel _storage;
    private MvxObservableCollection<StorageAutocompleteItemModel> _storagesCache;
    
    public ProductAutocompleteInputWithStorageViewModel(IBaseClassAggregatedService baseClassAggregatedService) : base(baseClassAggregatedService)
    {
    }

    /// <summary>
    /// Matching ignores case under the current culture. A null StoragesCache yields no match. The
    /// assignment runs when a storage is already selected or a match exists, so a non-matching code
    /// clears an earlier selection. When nothing was selected and nothing matches, Storage is left
    /// untouched and no change is raised.
    /// </summary>
    protected override void MakeAdditionalSearch(string enteredCode)
    {
        var additionalSearch = StoragesCache?.FirstOrDefault(s => string.Equals(s.Barcode, enteredCode, StringComparison.CurrentCultureIgnoreCase));
        if (Storage != null || additionalSearch != null)
        {
            Storage = additionalSearch;
        }
    }

    public StorageAutocompleteItemModel Storage
    {
        get => _storage;
        set => SetProperty(ref _storage, value);
    }
    
    public MvxObservableCollection<StorageAutocompleteItemModel> StoragesCache
    {
        get => _storagesCache;
        set => SetProperty(ref _storagesCache, value);
    }
}
