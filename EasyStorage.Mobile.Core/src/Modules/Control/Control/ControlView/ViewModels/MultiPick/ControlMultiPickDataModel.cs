/*
 * Holds the shared data for the multi-pick control screen: dispatch containers, the sales in the
 * multi-pick group, per-sale product statistics and the product awaiting confirmation. Each Get
 * method calls the authorized mobile API and replaces its whole collection rather than editing it
 * in place. The statistics and the selected sale id feed one derived collection. Setting either
 * one recomputes SaleProductsStatsFilteredBySelectedSale, so callers should assign these
 * properties rather than change the contents of the current collection.
 */
using EasyStorage.Common.Infrastructure.Extensions;
using EasyStorage.Common.Modules.Sale.Sale;
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;
using EasyStorage.Mobile.Core.Models.Product;
using EasyStorage.Mobile.Core.Models.Sale;
using EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.Models;
using EasyStorage.Web.Client.Api.Mobile.Modules.Control.Control.ControlView;
using MvvmCross.ViewModels;

namespace EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.ViewModels.MultiPick;

public class ControlMultiPickDataModel : BaseViewModel
{
    private readonly AdditionalFieldParserService _additionalFieldParserService;
    /// <summary>
    /// Static, so every instance shares this one lock object. It guards only the reads and writes
    /// of _fetchingContainers, not the HTTP call itself.
    /// </summary>
    private static readonly object FetchingContainersLock = new();

    private MvxObservableCollection<GetDispatchContainersForSaleResponse.DispatchedContainer?> _containers = [];
    private bool _fetchingContainers;
    private MvxObservableCollection<SaleInControlMultiPickModel> _multiPickSalesList = [];
    private Guid? _selectedSaleId;
    private ProductAutocompleteItemModel? _productToConfirm;
    private MvxObservableCollection<SaleProductStatViewModel> _saleProductsStats = [];
    private MvxObservableCollection<SaleProductStatViewModel> _saleProductsStatsFilteredBySelectedSale = [];

    public ControlMultiPickDataModel(IBaseClassAggregatedService baseClassAggregatedService,
        AdditionalFieldParserService additionalFieldParserService) : base(baseClassAggregatedService)
    {
        _additionalFieldParserService = additionalFieldParserService;
    }

    public MvxObservableCollection<GetDispatchContainersForSaleResponse.DispatchedContainer?> Containers
    {
        get => _containers;
        set => SetProperty(ref _containers, value);
    }

    /// <summary>
    /// Fetches containers for the task group and sales, then replaces Containers with the result,
    /// or with an empty collection when the response has none. A call made while another is still
    /// running returns at once without fetching or waiting, so its arguments are dropped.
    /// </summary>
    public async Task GetContainers(Guid operatorTaskGroupId, List<Guid> saleIds)
    {
        lock (FetchingContainersLock)
        {
            if (_fetchingContainers)
                //we want to run only one request at a time to guarantee linear execution and best results.
            {
                return;
            }

            // Claimed inside the lock so that two concurrent callers cannot both see false and
            // both start a request.
            _fetchingContainers = true;
        }


        var result =
            await BaseClassAggregatedService.HttpApiClientFactory.GetMobileApiAuthorizedClient()
                .Execute(new GetDispatchContainersForSaleRequest(operatorTaskGroupId, saleIds));

        if (result.ResponseData?.Containers != null)
        {
            Containers =
                new MvxObservableCollection<GetDispatchContainersForSaleResponse.DispatchedContainer?>(
                    result.ResponseData.Containers);
        }
        else
        {
            Containers = [];
        }

        // Released under the same lock, and until this runs any further call to GetContainers is
        // ignored.
        lock (FetchingContainersLock)
        {
            _fetchingContainers = false;
        }
    }

    public MvxObservableCollection<SaleInControlMultiPickModel> MultiPickSalesList
    {
        get => _multiPickSalesList;
        set => SetProperty(ref _multiPickSalesList, value);
    }

    /// <summary>
    /// Loads the sales of the multi-pick group and maps each response item into a
    /// SaleInControlMultiPickModel. Each additional field value is parsed by its type into a
    /// dictionary keyed by field name.
    /// </summary>
    public async Task GetMultiPickSalesList(List<Guid>? allSaleIdsInMultiPickGroup)
    {
        try
        {
            var result =
                await BaseClassAggregatedService.HttpApiClientFactory.GetMobileApiAuthorizedClient()
                    .Execute(new GetControlMultiPickSalesListRequest(allSaleIdsInMultiPickGroup));

            // Writes the backing field rather than the property, so SetProperty is not called for
            // this load. If ResponseData or Sales is null, the NullReferenceException is caught
            // below and the previous list stays.
            _multiPickSalesList = new MvxObservableCollection<SaleInControlMultiPickModel>(
                result.ResponseData.Sales.Select(s => new SaleInControlMultiPickModel
                {
                    Id = s.Id,
                    SaleNumber = s.SaleNumber,
                    Reference = s.Reference,
                    ReferenceNumber = s.ReferenceNumber,
                    SaleSourceName = s.SaleSourceName,
                    SaleComment = s.SaleComment,
                    SaleProductsWeight = s.SaleProductsWeight,
                    CarrierId = s.CarrierId,
                    CarrierName = s.CarrierName,
                    CarrierIconName = s.CarrierIconName,
                    CarrierServiceTypeName = s.CarrierServiceTypeName,
                    CarrierRequireServiceTypeChange = s.CarrierRequireServiceTypeChange,
                    ControlLocation = s.ControlLocation == null
                        ? null
                        : new SaleInControlMultiPickModel.SaleInControlMultiPickControlLocation
                        {
                            Id = s.ControlLocation?.Id,
                            Barcode = s.ControlLocation?.Barcode
                        },
                    IsFinished = s.IsFinished,
                    SaleDate = s.SaleDate,
                    SaleStateId = s.SaleStateId,
                    InvoiceCustomerName = s.InvoiceCustomerName,
                    InvoiceCustomerReference = s.InvoiceCustomerReference,
                    InvoiceCustomerPhoneNumber = s.InvoiceCustomerPhoneNumber,
                    ShippingCustomerName = s.ShippingCustomerName,
                    ShippingCustomerPhoneNumber = s.ShippingCustomerPhoneNumber,
                    ShippingCustomerCountryName = s.ShippingCustomerCountryName,
                    AllowDispatchWithMissingProducts = s.AllowDispatchWithMissingProducts,
                    MultiPickSaleSequenceNumber = s.MultiPickSaleSequenceNumber,
                    SaleTags = s.SaleTags,
                    AdditionalFields = s.AdditionalFields.ToDictionary(k => k.Name,
                        v => _additionalFieldParserService.Parse(v.Value, v.Type)),
                    ControlProfileId = s.ControlProfileId
                }));
        }
        catch (NullReferenceException ex)
        {
            // Logs the requested sale ids joined by commas and does not rethrow, so the task
            // completes normally. Other exceptions, such as a duplicate additional field name in
            // ToDictionary, are not caught here.
            BaseClassAggregatedService.LoggerService
                .CreateEvent(
                    $"GetMultiPickSalesList sale: {allSaleIdsInMultiPickGroup?.Select(s => s.ToString()).JoinByCommaIfNotNull()}")
                .AddException(ex)
                .LogError();
        }
    }

    /// <summary>
    /// Assigning a new collection also rebuilds the filtered view, but adding to or removing from
    /// the existing collection does not.
    /// </summary>
    public MvxObservableCollection<SaleProductStatViewModel> SaleProductsStats
    {
        get => _saleProductsStats;
        set
        {
            SetProperty(ref _saleProductsStats, value);
            SaleProductsStatsFilteredBySelectedSale = GetSaleProductStatsFilteredBySelectedSale();
        }
    }

    public Guid? SelectedSaleId
    {
        get => _selectedSaleId;
        set
        {
            SetProperty(ref _selectedSaleId, value);
            SaleProductsStatsFilteredBySelectedSale = GetSaleProductStatsFilteredBySelectedSale();
        }
    }

    public Guid LastControlledProductId
    {
        get;
        set;
    }

    public MvxObservableCollection<SaleProductStatViewModel> SaleProductsStatsFilteredBySelectedSale
    {
        get => _saleProductsStatsFilteredBySelectedSale;
        set => SetProperty(ref _saleProductsStatsFilteredBySelectedSale, value);
    }

    /// <summary>
    /// Keeps the stats whose SaleId equals the selected sale, or all stats when no sale is
    /// selected. For stats of sales A, A and B, selecting A gives two items, null gives three, and
    /// an id matching none gives an empty collection.
    /// </summary>
    private MvxObservableCollection<SaleProductStatViewModel> GetSaleProductStatsFilteredBySelectedSale()
    {
        return new MvxObservableCollection<SaleProductStatViewModel>(
            SaleProductsStats.Where(s => s.SaleId == _selectedSaleId || _selectedSaleId == null));
    }

    public ProductAutocompleteItemModel? ProductToConfirm
    {
        get => _productToConfirm;
        set => SetProperty(ref _productToConfirm, value);
    }

    /// <summary>
    /// Replaces SaleProductsStats with the stats of one sale. An unsuccessful response or a missing
    /// stats list yields an empty collection, which through the setter also empties the filtered
    /// view.
    /// </summary>
    public async Task GetStatsList(Guid saleId)
    {
        var stats = new List<SaleProductStatViewModel>();

        var statsResponse = await BaseClassAggregatedService.HttpApiClientFactory.GetMobileApiAuthorizedClient()
            .Execute(new GetSaleProductStatsRequest(saleId, true));

        if (statsResponse.Success && statsResponse.ResponseData?.SaleProductStats != null)
        {
            stats = statsResponse.ResponseData.SaleProductStats.Select(s => new SaleProductStatViewModel(s)).ToList();
        }

        SaleProductsStats = new MvxObservableCollection<SaleProductStatViewModel>(stats);
    }
}
