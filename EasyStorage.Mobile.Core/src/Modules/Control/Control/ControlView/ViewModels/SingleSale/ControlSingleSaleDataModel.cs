/*
 * Holds the state for controlling one sale: the dispatch containers fetched for it, per-product
 * stats for the whole sale and for the selected container, the last controlled product, and a
 * product awaiting confirmation. GetContainers loads containers through the authorized mobile API
 * client and skips a call while another is running on the same instance. GetStatsLists either
 * reloads stats from the server or patches one known product's quantity locally. It then re-sorts
 * and colors SaleProductsStats through the presentation service. SelectedContainerId decides
 * whether SaleProductsStats comes from a container-specific request or is the same collection as
 * AllSaleProductsStats.
 */
using EasyStorage.Common.Infrastructure;
using EasyStorage.Common.Infrastructure.Api;
using EasyStorage.Common.Infrastructure.HttpClient;
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;
using EasyStorage.Mobile.Core.Models.Product;
using EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.Models;
using EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.Services;
using EasyStorage.Web.Client.Api.Mobile.Modules.Control.Control.ControlView;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;

namespace EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.ViewModels.SingleSale;

public class ControlSingleSaleDataModel : BaseViewModel
{
    #region Locks

    /// <summary>
    /// Static, so one lock object is shared by every instance, but it only guards the brief reads
    /// and writes of each instance's own _fetchingContainers flag, not the awaited request.
    /// </summary>
    private static readonly object FetchingContainersLock = new();
    /// <summary>
    /// Also static, so the sort-and-color step of every instance runs one at a time.
    /// </summary>
    private static readonly object SetSaleProductsStatsLock = new();

    #endregion

    #region Init

    private readonly ISaleProductsPresentationService _saleProductsPresentationService;

    public ControlSingleSaleDataModel(
        IBaseClassAggregatedService baseClassAggregatedService,
        ISaleProductsPresentationService saleProductsPresentationService)
        : base(baseClassAggregatedService)
    {
        _saleProductsPresentationService = saleProductsPresentationService;
    }

    #endregion

    #region Containers

    /// <summary>
    /// True while a container request is in flight for this instance.
    /// </summary>
    private bool _fetchingContainers;
    private MvxObservableCollection<GetDispatchContainersForSaleResponse.DispatchedContainer> _containers = new();

    public MvxObservableCollection<GetDispatchContainersForSaleResponse.DispatchedContainer> Containers
    {
        get => _containers;
        set => SetProperty(ref _containers, value);
    }

    private Guid? _selectedContainerId;

    public Guid? SelectedContainerId
    {
        get => _selectedContainerId;
        set => SetProperty(ref _selectedContainerId, value);
    }

    /// <summary>
    /// A call made while another is running returns at once without waiting, so its await can
    /// complete before Containers changes.
    /// </summary>
    public async Task GetContainers(Guid operatorTaskGroupId, Guid saleId)
    {
        lock (FetchingContainersLock)
        {
            if (_fetchingContainers)
            {
                return;
            }
            _fetchingContainers = true;
        }

        // The request takes a list of sale ids, so the single saleId is wrapped in a one-item
        // list.
        var result = await BaseClassAggregatedService.HttpApiClientFactory
            .GetMobileApiAuthorizedClient()
            .Execute(new GetDispatchContainersForSaleRequest(operatorTaskGroupId, new List<Guid> { saleId }));

        if (result.ResponseData?.Containers != null)
        {
            // The whole collection is replaced rather than refilled, so bindings see a property
            // change.
            Containers = new MvxObservableCollection<GetDispatchContainersForSaleResponse.DispatchedContainer>(
                result.ResponseData.Containers);
        }
        else
        {
            // Missing response data leaves an empty collection rather than the previous
            // containers.
            Containers = new MvxObservableCollection<GetDispatchContainersForSaleResponse.DispatchedContainer>();
        }

        lock (FetchingContainersLock)
        {
            _fetchingContainers = false;
        }
    }

    #endregion

    #region Stats

    private MvxObservableCollection<SaleProductStatViewModel> _allSaleProductsStats = new();

    public MvxObservableCollection<SaleProductStatViewModel> AllSaleProductsStats
    {
        get => _allSaleProductsStats;
        set => SetProperty(ref _allSaleProductsStats, value);
    }

    private MvxObservableCollection<SaleProductStatViewModel> _saleProductsStats
        = new();

    public MvxObservableCollection<SaleProductStatViewModel> SaleProductsStats
    {
        get => _saleProductsStats;
        set => SetProperty(ref _saleProductsStats, value);
    }

    /// <summary>
    /// The server is called when productId is null, the product is not yet in AllSaleProductsStats,
    /// or a refresh is forced. Otherwise only quantities change locally, for example a known
    /// product P with quantityControlled 5 just gets QuantityControlled set to 5 with no request.
    /// </summary>
    public async Task GetStatsLists(
        Guid saleId,
        Guid? productId = null,
        int quantityControlled = 0,
        bool forceRefreshAllProductStats = false)
    {
        if (productId is null
            || AllSaleProductsStats.All(p => p.ProductId != productId)
            || forceRefreshAllProductStats)
        {
            await GetSaleProductsStats(saleId);
        }
        else
        {
            UpdateControlledProductQuantityOnStatsListWithoutServerCall(productId, quantityControlled);
        }

        lock (SetSaleProductsStatsLock)
        {
            // Sorting builds a new collection, using LastControlledProductId and whether a
            // container is selected; no sale id is passed for the last scanned product.
            SaleProductsStats = new MvxObservableCollection<SaleProductStatViewModel>(
                _saleProductsPresentationService.SortSaleProducts(
                    SaleProductsStats.ToList(),
                    lastScannedProductId: LastControlledProductId,
                    lastScannedProductSaleId: null,
                    SelectedContainerId.HasValue));

            _saleProductsPresentationService.SetProductsStatsColors(
                SaleProductsStats.ToList(),
                SelectedContainerId.HasValue);
        }
    }

    /// <summary>
    /// Relies on the caller having checked that productId exists in AllSaleProductsStats; First
    /// throws otherwise.
    /// </summary>
    private void UpdateControlledProductQuantityOnStatsListWithoutServerCall(Guid? productId, int quantityControlled)
    {
        // Find and update data on AllSaleProductsStats list
        var saleProductStatViewModel = AllSaleProductsStats.First(p => p.ProductId == productId);

        saleProductStatViewModel.QuantityControlled = quantityControlled;

        // Find and update or add data on SaleProductsStats
        var saleProductStatViewModelOnSameContainer = SaleProductsStats
            .FirstOrDefault(p => p.ProductId == productId);

        // With no container selected both properties hold the same collection, so the item is
        // always found here and the else branch only applies to a container-specific list.
        if (saleProductStatViewModelOnSameContainer is not null)
        {
            saleProductStatViewModelOnSameContainer.QuantityControlled = quantityControlled;
        }
        else
        {
            // This stats are for other container, not the selected one
            // The sale product stat needs to be added to simulate

            saleProductStatViewModel.MarkAsNotFromContainerWhichIsBeingControlled();

            // The same object from AllSaleProductsStats is appended, so both lists share it and
            // later quantity updates reach both.
            SaleProductsStats.Add(saleProductStatViewModel);
        }
    }

    /// <summary>
    /// Always fetches whole-sale stats first, then container stats only when a container is
    /// selected. A failed whole-sale request leaves AllSaleProductsStats empty.
    /// </summary>
    private async Task GetSaleProductsStats(Guid saleId)
    {
        var result = await BaseClassAggregatedService.HttpApiClientFactory
            .GetMobileApiAuthorizedClient()
            .Execute(new GetSaleProductStatsRequest(saleId));

        if (result.Success && result.ResponseData?.SaleProductStats != null)
        {
            AllSaleProductsStats = new MvxObservableCollection<SaleProductStatViewModel>(
                result.ResponseData.SaleProductStats
                    .Select(s => new SaleProductStatViewModel(s))
                    .ToList());
        }
        else
        {
            AllSaleProductsStats = new MvxObservableCollection<SaleProductStatViewModel>();
        }

        if (SelectedContainerId is not null)
        {
            var resultContainerStats = await BaseClassAggregatedService.HttpApiClientFactory
                .GetMobileApiAuthorizedClient()
                .Execute(new GetSaleProductContainerStatsRequest((Guid)SelectedContainerId, saleId));

            if (resultContainerStats.Success && resultContainerStats.ResponseData?.SaleProductStats != null)
            {
                SaleProductsStats = new MvxObservableCollection<SaleProductStatViewModel>(
                    resultContainerStats.ResponseData.SaleProductStats
                        .Select(s => new SaleProductStatViewModel(s))
                        .ToList());
            }
            else
            {
                // A failed container request falls back to sharing the whole-sale collection
                // instead of showing nothing.
                SaleProductsStats = AllSaleProductsStats;
            }
        }
        else
        {
            SaleProductsStats = AllSaleProductsStats;
        }

        if (SaleProductsStats == null)
        {
            BaseClassAggregatedService.LoggerService
                .CreateEvent($"SaleProductsStats is null! SaleId - {saleId}, SelectedContainerId - {SelectedContainerId}")
                .LogInfo();
        }
    }

    /// <summary>
    /// Passed to the sort so the last controlled product can be placed accordingly; this class
    /// never sets it.
    /// </summary>
    public Guid LastControlledProductId { get; set; }

    #endregion

    #region ProductToConfirm

    private ProductAutocompleteItemModel _productToConfirm;

    /// <summary>
    /// Has no logic here beyond raising change notification through SetProperty.
    /// </summary>
    public ProductAutocompleteItemModel ProductToConfirm
    {
        get => _productToConfirm;
        set => SetProperty(ref _productToConfirm, value);
    }

    #endregion
}
