/*
 * Lists where the parent's product is stored, one row per inventory entry, filtered by barcode.
 * Initialization first loads the localized "location" and "container" words used as row label
 * prefixes, then calls GetProductLocations. That method requests the inventory for
 * ParentViewModel.Product's id. It keeps entries whose location or container barcode contains the
 * current Filter, then replaces ProductLocations with a newly built collection.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using EasyStorage.Common.Infrastructure.Extensions;
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;
using EasyStorage.Mobile.Core.Infrastructure.Extensions;
using EasyStorage.Mobile.Core.Models.Product;
using EasyStorage.Web.Client.Api.Mobile.Modules.Stock.Product.ProductsView;
using MvvmCross.ViewModels;

namespace EasyStorage.Mobile.Core.Modules.Stock.Products.ProductsView.ViewModels;

public class ProductsProductDetailsLocationsViewModel : ChildBaseViewModel<ProductsProductDetailsMainViewModel>
{
    /// <summary>
    /// Static, so one lock is shared by every instance. It serializes only the rebuild-and-assign
    /// section; the HTTP call runs outside it.
    /// </summary>
    private static readonly object Lock = new();
    
    private string? _containerText;
    private string? _locationText;

    public ProductsProductDetailsLocationsViewModel(IBaseClassAggregatedService baseClassAggregatedService) : base(baseClassAggregatedService)
    {
    }

    public override async Task InitializeViewObsoleteInFuture(bool isAlreadyInitialized)
    {
        // These prefixes must be loaded before GetProductLocations runs, because the row labels
        // are concatenated from them.
        _containerText = BaseClassAggregatedService.LocalizationService.GetString("global_container");
        _locationText = BaseClassAggregatedService.LocalizationService.GetString("global_location");
        await GetProductLocations();
    }

    private MvxObservableCollection<ProductLocationRowModel> _productLocations = new();

    public MvxObservableCollection<ProductLocationRowModel> ProductLocations
    {
        get => _productLocations;
        set => SetProperty(ref _productLocations, value);
    }

    private string? _filter;

    public string? Filter
    {
        get => _filter;
        // The value passes through GetScannedCodeIfContainsMarkers before it is stored. Setting
        // Filter does not rebuild the list; GetProductLocations reads Filter each time it is
        // called.
        set => SetProperty(ref _filter, value.GetScannedCodeIfContainsMarkers());
    }

    /// <summary>
    /// Requires ParentViewModel.Product to be set. A failed result or a null inventory leaves
    /// ProductLocations unchanged. An empty inventory replaces it with an empty collection.
    /// </summary>
    public async Task GetProductLocations()
    {
        var result =
            await BaseClassAggregatedService.HttpApiClientFactory.GetMobileApiAuthorizedClient().Execute(new GetInventoryByProductRequest(ParentViewModel!.Product!.ProductId));

        lock (Lock)
        {
            if (result.Success)
            {
                if (result.ResponseData?.Inventory != null)
                {
                    // The collection is built separately and assigned whole, so the bound view
                    // gets one property change instead of one per row.
                    MvxObservableCollection<ProductLocationRowModel> productLocations = new();

                    if (result.ResponseData.Inventory.Any())
                    {
                        try
                        {
                            // The filter is trimmed, and null becomes "". Contains("") is true, so
                            // an empty filter keeps every entry with at least one non-null
                            // barcode. The match is case-sensitive: filter " A1 " keeps
                            // "LOC-A1-03" but not "loc-a1". Labels prefix the barcode, e.g.
                            // "Location" + " " + "A1" gives "Location A1".
                            productLocations.AddRange(result.ResponseData.Inventory
                                .Where(i => i.LocationBarcode != null && i.LocationBarcode.Contains(Filter.TrimAndEmptyIfNull())
                                            || i.ContainerBarcode != null && i.ContainerBarcode.Contains(Filter.TrimAndEmptyIfNull()))
                                .Select(i => new ProductLocationRowModel
                                {
                                    LocationBarcode = i.LocationBarcode != null ? _locationText + " " + i.LocationBarcode : null,
                                    IsLocationVisible = i.LocationBarcode != null,
                                    IsContainerVisible = i.ContainerBarcode != null,
                                    ContainerName = i.ContainerBarcode != null ? _containerText + " " + i.ContainerBarcode : null,
                                    Quantity = i.Quantity,
                                    QuantityAllocated = i.QuantityAllocated
                                }));
                        }
                        catch (Exception e)
                        {
                            // After the error is logged, ProductLocations is still replaced below
                            // with the collection as it stands.
                            BaseClassAggregatedService.LoggerService.CreateEvent($"Get Product locations").AddException(e).LogError();
                        }
                    }

                    ProductLocations = productLocations;
                }
            }
        }
    }
}
