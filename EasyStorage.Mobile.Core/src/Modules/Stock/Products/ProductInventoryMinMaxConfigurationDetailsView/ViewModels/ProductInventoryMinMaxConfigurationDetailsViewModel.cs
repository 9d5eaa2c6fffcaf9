/*
 * Loads inventory and min/max configuration rows for the selected product and/or storage and
 * exposes them as InventoryDetails for display. Changing Product or Storage starts a background
 * request. A shared version counter lets only the most recent request write its result, so slow,
 * overlapping responses cannot overwrite newer ones. Rows are built in a fixed order: default
 * storage location, default pick location, then one row per min/max configuration entry.
 */
using System.Drawing;
using EasyStorage.Common.Infrastructure.Extensions;
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;
using EasyStorage.Mobile.Core.Infrastructure.ServiceLocator;
using EasyStorage.Mobile.Core.Models.Product;
using EasyStorage.Mobile.Core.Models.Storage;
using EasyStorage.Web.Client.Api.Mobile.Modules.Stock.Product.ProductInventoryMinMaxConfigurationDetailsView;
using MvvmCross.ViewModels;

namespace EasyStorage.Mobile.Core.Modules.Stock.Products.ProductInventoryMinMaxConfigurationDetailsView.ViewModels;

public class ProductInventoryMinMaxConfigurationDetailsViewModel : BaseViewModel
{
    private MvxObservableCollection<InventoryMinMaxConfigurationModel> _inventoryDetails = new();
    private ProductAutocompleteItemModel _product;
    private StorageFullModel _storage;
    /// <summary>
    /// Incremented on every load. Each load keeps its own number and applies results only if the
    /// counter still holds that number after the await.
    /// </summary>
    private int _requestVersion;

    public ProductInventoryMinMaxConfigurationDetailsViewModel
    (
        IBaseClassAggregatedService baseClassAggregatedService
    ) : base(baseClassAggregatedService)
    {
    }
        
    /// <summary>
    /// Both properties start the same fire-and-forget reload on a thread-pool task. Exceptions are
    /// passed to the logger rather than awaited here.
    /// </summary>
    protected override void OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(Product))
        {
            Task.Run(async () =>
            {
                await GetProductInventoryMinMaxConfigurationDetails();
            }).LogExceptionIfAny(ServiceLocator.LoggerServiceFactory);
        }

        if (e.PropertyName == nameof(Storage))
        {
            Task.Run(async () =>
            {
                await GetProductInventoryMinMaxConfigurationDetails();
            }).LogExceptionIfAny(ServiceLocator.LoggerServiceFactory);
        }
    }

    private async Task GetProductInventoryMinMaxConfigurationDetails()
    {
        // Taking the version before any await marks this call as the newest. For example, loads 1
        // and 2 start and load 1 finishes last: it sees counter 2 and returns without touching
        // InventoryDetails.
        var requestVersion = Interlocked.Increment(ref _requestVersion);
        // The request is sent when at least one of Product and Storage is set. The missing one is
        // sent as a null id.
        if (Product != null || Storage != null)
        {
            var getInventoryMinMaxResponse = await BaseClassAggregatedService.HttpApiClientFactory.GetMobileApiAuthorizedClient()
                .Execute(new GetInventoryMinMaxConfigurationDetailsRequest(Product?.Id, Storage?.Id));

            if (requestVersion != Volatile.Read(ref _requestVersion))
            {
                return;
            }

            if (getInventoryMinMaxResponse.Success)
            {
                var resultsCollection = new MvxObservableCollection<InventoryMinMaxConfigurationModel>();

                if (getInventoryMinMaxResponse.ResponseData.InventoryForDefaultLocationStorage != null)
                {
                    var defaultStorageQuantity = getInventoryMinMaxResponse.ResponseData.InventoryForDefaultLocationStorage;

                    resultsCollection.Add(new InventoryMinMaxConfigurationModel
                    {
                        Label = defaultStorageQuantity.Barcode,
                        LeftText = defaultStorageQuantity.InventoryQuantity.ToString(),
                        IconDrawableId = BaseClassAggregatedService.ResourceService.GetDrawableId("module_stock_products_productinventoryminmaxconfiguration_default_storage_location")
                    });
                }

                if (getInventoryMinMaxResponse.ResponseData.InventoryForDefaultLocationPick != null)
                {
                    var defaultPickQuantity = getInventoryMinMaxResponse.ResponseData.InventoryForDefaultLocationPick;

                    resultsCollection.Add(new InventoryMinMaxConfigurationModel
                    {
                        Label = defaultPickQuantity.Barcode,
                        LeftText = defaultPickQuantity.InventoryQuantity.ToString(),
                        IconDrawableId = BaseClassAggregatedService.ResourceService.GetDrawableId("module_stock_products_productinventoryminmaxconfiguration_default_pick_location")
                    });
                }

                if (getInventoryMinMaxResponse.ResponseData.InventoryMinMaxConfiguration != null)
                {
                    // Warehouse names are appended to labels only when the entries span more than
                    // one distinct warehouse. Entries from warehouses A, A and B give two distinct
                    // names, so labels read "Tag (A)". Entries all from A keep just the tag name.
                    var hasMultipleWarehouses = getInventoryMinMaxResponse.ResponseData.InventoryMinMaxConfiguration.Select(i => i.WarehouseShortName).Distinct().Count() > 1;
                    
                    foreach (var inventory in getInventoryMinMaxResponse.ResponseData.InventoryMinMaxConfiguration)
                    {
                        resultsCollection.Add(new InventoryMinMaxConfigurationModel
                        {
                            Label = hasMultipleWarehouses 
                                    ? inventory.TagName + " (" + inventory.WarehouseShortName + ")"
                                    : inventory.TagName,
                            LeftText = inventory.InventoryQuantity.ToString(),
                            RightText = $"{inventory.MinQuantity}/{inventory.MaxQuantity}",
                            Color = inventory.InventoryQuantity < inventory.MinQuantity ? BaseClassAggregatedService.ColorService.GetColorByResourceId(BaseClassAggregatedService.ColorService.TextWarning) : Color.White
                        });
                    }
                }

                InventoryDetails = resultsCollection;
                
                return;
            }
        }
        
        // Reached when neither Product nor Storage is set, or when the request failed. Both cases
        // clear the list, but only if no newer load has started since.
        if (requestVersion != Volatile.Read(ref _requestVersion))
        {
            return;
        }

        InventoryDetails = new MvxObservableCollection<InventoryMinMaxConfigurationModel>();
    }

    public ProductAutocompleteItemModel Product
    {
        get => _product;
        set => SetProperty(ref _product, value);
    }

    public StorageFullModel Storage
    {
        get => _storage;
        set => SetProperty(ref _storage, value);
    }

    public MvxObservableCollection<InventoryMinMaxConfigurationModel> InventoryDetails
    {
        get => _inventoryDetails;
        set => SetProperty(ref _inventoryDetails, value);
    }
}

/// <summary>
/// One display row. RightText and Color keep their defaults (null and white) for the two
/// default-location rows.
/// </summary>
public class InventoryMinMaxConfigurationModel
{
    public string Label { get; set; }

    public string LeftText { get; set; }

    public string RightText { get; set; }

    public int IconDrawableId { get; set; }
    
    public Color Color { get; set; } = Color.White;
}
