/*
 * Drives the paged delivery list. GetDeliveries asks the authorized mobile API for one page, turns
 * each delivery into a row with a status drawable, and then either replaces the list or appends to
 * it. Init subscribes to RefreshDeliveryListRequest, which reloads from the first page, so refresh
 * messages are only handled after Init runs; Dispose drops that subscription. Selecting a row
 * opens the delivery process screen with that row. A static flag behind a static lock lets one
 * fetch run at a time across every instance, and a call made during a fetch returns without
 * fetching.
 */
using System.Windows.Input;
using EasyStorage.Common.Infrastructure.Api;
using EasyStorage.Common.Infrastructure.Extensions;
using EasyStorage.Common.Modules.Purchase.Delivery;
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;
using EasyStorage.Mobile.Core.Infrastructure.Extensions;
using EasyStorage.Mobile.Core.Infrastructure.Localization;
using EasyStorage.Mobile.Core.Infrastructure.ServiceLocator;
using EasyStorage.Mobile.Core.Models.Messenger.DeliveryProcess;
using EasyStorage.Mobile.Core.Modules.Purchase.Delivery.DeliveryListView.Models;
using EasyStorage.Mobile.Core.Modules.Purchase.Delivery.DeliveryProcessView.Models;
using EasyStorage.Mobile.Core.Modules.Purchase.Delivery.DeliveryProcessView.ViewModels;
using EasyStorage.Web.Client.Api.Mobile.Modules.Purchase.Delivery.DeliveryListView;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;

namespace EasyStorage.Mobile.Core.Modules.Purchase.Delivery.DeliveryListView.ViewModels;

public class DeliveryViewModel : BaseViewModel, IDisposable
{
    /// <summary>
    /// Static, so the lock and the flag below are shared by all instances of this view model, not
    /// held per screen.
    /// </summary>
    private static readonly object Lock = new object();
    private static bool _fetchingDeliveries;

    private MvxObservableCollection<DeliveryListRowModel> _deliveries = new();
    private ICommand _deliverySelected;
    /// <summary>
    /// Counts the pages loaded since the last replace. A page that returns no rows does not advance
    /// it, so the next load-more request asks for the same offset again.
    /// </summary>
    private int _fetchedPages;
    private MvxSubscriptionToken _refreshDeliveryListRequestToken;
    private string _filter;
    private ICommand _clearFilter;

    public DeliveryViewModel(IBaseClassAggregatedService baseClassAggregatedService) : base(
        baseClassAggregatedService)
    {
    }

    public void Init()
    {
        BaseClassAggregatedService.KeyboardService.HideKeyboard();
        ConfigureEvents();
    }

    private void ConfigureEvents()
    {
        // Starts a full reload without awaiting it. The returned task is handed to
        // LogExceptionIfAny with the logger factory.
        void RefreshDeliveryListRequestHandler(RefreshDeliveryListRequest _) => DeliveryAction().LogExceptionIfAny(ServiceLocator.LoggerServiceFactory);
        _refreshDeliveryListRequestToken =
            BaseClassAggregatedService.Messenger.Subscribe<RefreshDeliveryListRequest>(RefreshDeliveryListRequestHandler);
    }

    private async Task DeliveryAction()
    {
        await GetDeliveries(true);
    }

    private async Task ShowDeliveryProcess(DeliveryListRowModel selectedDelivery)
    {
        await ShowViewModel<DeliveryProcessViewModel, DeliveryProcessModel>(new DeliveryProcessModel
        {
            Delivery = selectedDelivery
        });
    }

    public async Task GetDeliveries(bool replace)
    {
        lock (Lock)
        {
            if (_fetchingDeliveries) return;
            _fetchingDeliveries = true;
        }

        // The offset comes from the pages already loaded. For example, with PageSize 20 and
        // FetchedPages 2 the request skips 40 and takes 20; replace forces the skip to 0.
        var fetchedPages = FetchedPages;

        if (replace)
        {
            fetchedPages = 0;
        }

        var deliveryListModels = (await BaseClassAggregatedService.HttpApiClientFactory
                .GetMobileApiAuthorizedClient()
                .Execute(new GetDeliveriesRequest(skip: fetchedPages * PageSize,
                    take: PageSize,
                    filter: Filter)))
            .ResponseData?.Deliveries;

        // When the response has no deliveries, the list and the page count stay as they were and
        // only the flag is cleared.
        lock (Lock)
        {
            if (deliveryListModels != null)
            {
                var newData = new MvxObservableCollection<DeliveryListRowModel>(
                    deliveryListModels.Select(d => new DeliveryListRowModel(d)
                    {
                        DeliveryStatusDrawableId = BaseClassAggregatedService.ResourceService.GetDrawableId(
                            GetDeliveryStatusDrawableKey(d.DeliveryStateId))
                    }));

                // After a replace that returned rows, FetchedPages ends at 1, so the next append
                // starts at offset PageSize. A replace with no rows leaves an empty list and a
                // count of 0.
                if (replace)
                {
                    FetchedPages = 0;
                    Deliveries = newData;
                }
                else if (newData.Any()) Deliveries.AddRange(newData);

                if (newData.Any()) FetchedPages++;
            }
                
            _fetchingDeliveries = false;
        }
    }

    /// <summary>
    /// Maps the state to a drawable resource name. Every state other than New and InProgress falls
    /// back to the unknown icon.
    /// </summary>
    private string GetDeliveryStatusDrawableKey(DeliveryState deliveryStateId) =>
        deliveryStateId switch
        {
            DeliveryState.New => "delivery_item_status_new",
            DeliveryState.InProgress => "delivery_item_status_in_progress",
            _ => "delivery_item_status_unknown"
        };

    public void Dispose()
    {
        BaseClassAggregatedService.Messenger.UnsubscribeIfNotNull<RefreshDeliveryListRequest>(_refreshDeliveryListRequestToken);
    }

    public MvxObservableCollection<DeliveryListRowModel> Deliveries
    {
        get => _deliveries;
        set => SetProperty(ref _deliveries, value);
    }

    public ICommand DeliverySelected =>
        _deliverySelected ??= new MvxAsyncCommand<DeliveryListRowModel>(ShowDeliveryProcess);

    public int PageSize => BaseClassAggregatedService.PagingOptions.Value.DefaultDataPageSize;

    private int FetchedPages
    {
        get => _fetchedPages;
        set => SetProperty(ref _fetchedPages, value);
    }

    public string Filter
    {
        get => _filter;
        // Stores the result of GetScannedCodeIfContainsMarkers rather than the raw input, so
        // scanned text and typed text pass through the same conversion.
        set => SetProperty(ref _filter, value.GetScannedCodeIfContainsMarkers());
    }

    public ICommand ClearFilter
    {
        get
        {
            _clearFilter = new MvxCommand(() =>
            {
                Filter = string.Empty;
            });
            return _clearFilter;
        }
    }
}
