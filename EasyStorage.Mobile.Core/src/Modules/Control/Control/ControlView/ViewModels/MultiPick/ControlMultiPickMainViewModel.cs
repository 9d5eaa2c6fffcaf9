/*
 * Drives a multi-pick control screen, where several sales picked together are checked product by
 * product. PrepareViewModel stores the incoming sale row, and InitializeView reads it to load the
 * containers, the product stats and the group's sales list, then recolours and reorders them.
 * Messenger subscriptions react to scan and confirmation messages: they refresh the sale header
 * when needed and publish a request that moves focus to either the finish button or the product
 * entry, depending on ControlCanBeFinished. UpdateMultiPickSalesData does not edit items in place;
 * it rebuilds DataModel.SaleProductsStats and DataModel.MultiPickSalesList as new collections.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using EasyStorage.Common.Infrastructure.Extensions;
using EasyStorage.Common.Infrastructure.Logger;
using EasyStorage.Common.Modules.Control.Control;
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;
using EasyStorage.Mobile.Core.Infrastructure.Extensions;
using EasyStorage.Mobile.Core.Modules.Common.Services;
using static EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.Controls.CurrentControlledSaleDetailsControlView.CurrentControlledSaleDetailsControlViewModel;
using EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.Models;
using EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.Services;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using EasyStorage.Mobile.Core.Models.EventArgs;
using EasyStorage.Mobile.Core.Models.Sale;
using EasyStorage.Mobile.Core.Models.Settings;
using EasyStorage.Web.Client.Api.Mobile.Modules.Control.Control.ControlView;

namespace EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.ViewModels.MultiPick;

public class ControlMultiPickMainViewModel : ParentBaseViewModel<SaleListRowModel>
{
    private readonly IMultiPickSalesProductMatchService _multiPickSalesProductMatchService;
    private readonly ISaleProductsPresentationService _saleProductsPresentationService;
    private readonly IMultiPickSaleSortService _multiPickSaleSortService;
    private readonly ILoggerService<ControlMultiPickMainViewModel> _loggerService;
    private readonly PrintWaybillService _printWaybillService;
    /// <summary>
    /// Filled in InitializeView; OnBackPressed reads the control zone id from it, so InitializeView
    /// must have run before the back action.
    /// </summary>
    private LoginSettingsModel _persistentLoginSettings;
    private readonly IMvxMessenger _messenger;
    /// <summary>
    /// Each token stays null until ConfigureSubscriptions runs and is kept only so
    /// DisposeSubscriptions can release it.
    /// </summary>
    private MvxSubscriptionToken _productConfirmedNotificationToken;
    private MvxSubscriptionToken _controlFinishedNotificationToken;
    private MvxSubscriptionToken _productFromCancelledSaleScannedToken;
    private MvxSubscriptionToken _productFromNotFullyPickedSaleScannedToken;
    private MvxSubscriptionToken _productToLocationScannedToken;
    private MvxSubscriptionToken _productNotMatchedScannedToken;
    private MvxSubscriptionToken _controlCarrierPackageTypeSelectedNotificationToken;
    private MvxSubscriptionToken _productScannedMessage;
    private CurrentControlledSaleDetailsControlHeaderModel _currentControlledSaleDetailsControlHeaderModel;
    private bool _controlCanBeFinished;
    private string _productsNames;

    /// <summary>
    /// Both locks are static, so every instance of this view model shares them, not only the
    /// current screen.
    /// </summary>
    private static readonly object SetSaleProductStatsLock = new object();
    private static readonly object SetSaleHeaderLock = new object();

    public ControlMultiPickDataModel DataModel { get; }
    public SaleListRowModel Sale { get; set; }

    public CurrentControlledSaleDetailsControlHeaderModel CurrentControlledSaleDetailsControlHeaderModel
    {
        get => _currentControlledSaleDetailsControlHeaderModel;
        set => SetProperty(ref _currentControlledSaleDetailsControlHeaderModel, value);
    }

    public bool ControlCanBeFinished
    {
        get => _controlCanBeFinished;
        set => SetProperty(ref _controlCanBeFinished, value);
    }

    public string ProductsNames
    {
        get => _productsNames;
        set => SetProperty(ref _productsNames, value);
    }

    /// <summary>
    /// The getter builds a new command object on every read.
    /// </summary>
    public IMvxAsyncCommand FinishControl => new MvxAsyncCommand(FinishControlHandler);

    /// <summary>
    /// Raised by the navigate methods with page 2 for product stats and page 3 for the product
    /// form.
    /// </summary>
    public event EventHandler<PageNumberSetEventArgs> OnPagenumberSet;

    public ControlMultiPickMainViewModel(
        IBaseClassAggregatedService baseClassAggregatedService,
        IMultiPickSalesProductMatchService multiPickSalesProductMatchService,
        ISaleProductsPresentationService saleProductsPresentationService,
        IMultiPickSaleSortService multiPickSaleSortService,
        ControlMultiPickDataModel dataModel,
        ILoggerService<ControlMultiPickMainViewModel> loggerService,
        IMvxMessenger messenger,
        PrintWaybillService printWaybillService) : base(baseClassAggregatedService)
    {
        DataModel = dataModel;
        _multiPickSalesProductMatchService = multiPickSalesProductMatchService;
        _saleProductsPresentationService = saleProductsPresentationService;
        _multiPickSaleSortService = multiPickSaleSortService;
        _loggerService = loggerService;
        _messenger = messenger;
        _printWaybillService = printWaybillService;
    }

    protected override void PrepareViewModel(SaleListRowModel saleListRowModel)
    {
        Sale = saleListRowModel;
    }

    public override async Task InitializeView()
    {
        _persistentLoginSettings = BaseClassAggregatedService.PersistentSettingsService.GetLoginSettings();
        // The two refreshes run concurrently. The update below waits for both because it reads the
        // sales list and the stats together.
        await Task.WhenAll([RefreshContainers(), RefreshStatsAndSaleList()]);
        UpdateMultiPickSalesDataAndCheckIfControlCanBeFinished();
    }

    public override void ConfigureSubscriptions()
    {
        // The confirmation message carries the sale id of the confirmed product. The header is
        // rebuilt under the shared lock before focus is requested, so the focus choice follows the
        // header change.
        _productConfirmedNotificationToken = BaseClassAggregatedService.Messenger.Subscribe<ProductConfirmedNotificationModel>(p =>
        {
            lock (SetSaleHeaderLock)
            {
                SetSaleHeaderDetails(p.ProductFromSaleId);
            }

            RequestFocusOnControl();
        });

        _controlFinishedNotificationToken = SubscribeAndHandleControlFocus<ControlFinishedNotification>();
        _controlCarrierPackageTypeSelectedNotificationToken = SubscribeAndHandleControlFocus<ControlCarrierPackageTypeSelectedNotification>();
        _productFromCancelledSaleScannedToken = SubscribeAndHandleControlFocus<ProductFromCancelledSaleScannedMessage>();
        _productFromNotFullyPickedSaleScannedToken = SubscribeAndHandleControlFocus<ProductFromNotFullyPickedSaleScannedMessage>();
        _productToLocationScannedToken = SubscribeAndHandleControlFocus<ProductToLocationScannedMessage>();
        _productNotMatchedScannedToken = SubscribeAndHandleControlFocus<ProductNotMatchedScannedMessage>();
        _productScannedMessage = SubscribeAndHandleControlFocus<ProductScannedMessage>();
    }

    public override void DisposeSubscriptions()
    {
        _productConfirmedNotificationToken.DisposeIfNotNull();
        _controlFinishedNotificationToken.DisposeIfNotNull();
        _productFromCancelledSaleScannedToken.DisposeIfNotNull();
        _productFromNotFullyPickedSaleScannedToken.DisposeIfNotNull();
        _productToLocationScannedToken.DisposeIfNotNull();
        _productNotMatchedScannedToken.DisposeIfNotNull();
        _controlCarrierPackageTypeSelectedNotificationToken.DisposeIfNotNull();
        _productScannedMessage.DisposeIfNotNull();
    }

    /// <summary>
    /// Used for messages where only the focus change matters; the message payload is ignored.
    /// </summary>
    private MvxSubscriptionToken SubscribeAndHandleControlFocus<T>()
        where T : MvxMessage =>
        BaseClassAggregatedService.Messenger.Subscribe<T>(_ => { RequestFocusOnControl(); });

    private void RequestFocusOnControl()
    {
        // ControlCanBeFinished is read at publish time. If every stat is already controlled up to
        // its picked quantity, focus goes to the finish button; otherwise it goes back to product
        // entry.
        _messenger.Publish<MvxMessage>(ControlCanBeFinished
            ? new RequestFocusOnFinishControlButtonMessage(this)
            : new RequestFocusOnProductControlMessage(this));
    }

    public async Task RefreshContainers()
    {
        await DataModel.GetContainers(Sale.OperatorTaskPickGroupId, Sale.AllSalesIdsInMultPickGroupList);
    }

    public async Task RefreshStatsAndSaleList()
    {
        await Task.WhenAll(
            DataModel.GetStatsList(Sale.Id),
            DataModel.GetMultiPickSalesList(Sale.AllSalesIdsInMultPickGroupList)
        );
    }

    /// <summary>
    /// The sale is looked up in the currently loaded sales list only. If that list is not loaded
    /// yet, or the id is not in it, the header is cleared and an error is logged.
    /// </summary>
    private void SetSaleHeaderDetails(Guid saleId)
    {
        var sale = DataModel.MultiPickSalesList.FirstOrDefault(s => s.Id == saleId);
        if (sale is not null)
        {
            // PrintWaybill is passed as a delegate, so the header can start waybill printing for
            // this sale.
            CurrentControlledSaleDetailsControlHeaderModel =
                CurrentControlledSaleDetailsControlHeaderModel.CreateHeaderModelForMultiPickSale(
                    sale.Id,
                    sale.SaleNumber,
                    sale.ReferenceNumber,
                    sale.SaleStateId,
                    sale.AllowDispatchWithMissingProducts,
                    sale.ShippingCustomerName,
                    sale.ShippingCustomerPhoneNumber,
                    sale.ShippingCustomerCountryName,
                    sale.CarrierName,
                    sale.SaleProductsWeight,
                    sale.SaleSourceName,
                    sale.SaleComment,
                    sale.SaleTags,
                    sale.AdditionalFields,
                    sale.ControlLocationBarcode,
                    PrintWaybill
                );
        }
        else
        {
            CurrentControlledSaleDetailsControlHeaderModel = null;
            _loggerService.CreateEvent($"Unable to display sale header for Sale {saleId}. Sale not found in list.").LogError();
        }
    }

    /// <summary>
    /// Order matters. The sales update reorders the stats first; the presentation service then
    /// re-sorts them around the last scanned product and sale and sets their colours. Only after
    /// that is the finish flag computed. InitializeView calls this with both ids null.
    /// </summary>
    public void UpdateMultiPickSalesDataAndCheckIfControlCanBeFinished(Guid? saleId = null, Guid? productId = null)
    {
        UpdateMultiPickSalesData(saleId);

        lock (SetSaleProductStatsLock)
        {
            DataModel.SaleProductsStats = new MvxObservableCollection<SaleProductStatViewModel>(
                _saleProductsPresentationService.SortSaleProducts(DataModel.SaleProductsStats.ToList(), productId, saleId));
            _saleProductsPresentationService.SetProductsStatsColors(DataModel.SaleProductsStats.ToList(), lastScannedProductSaleId: saleId);
        }

        CheckIfControlCanBeFinished();
    }

    public async Task OnBackPressed(Action backPressedActivityImpl)
    {
        // The platform back action always runs first, whatever the state of the control.
        backPressedActivityImpl();

        if (Sale.DoNotAllowControlOnMultipleControlZones)
        {
            // All returns true on an empty list, so a group with no stats also sends the leave
            // request.
            if (DataModel.SaleProductsStats.All(sp => sp.QuantityControlled == 0))
            {
                await BaseClassAggregatedService.HttpApiClientFactory.GetMobileApiAuthorizedClient().Execute(new LeaveMultiPickControlRequest(
                    Sale.OperatorTaskPickGroupId,
                    _persistentLoginSettings.ControlZoneId!.Value
                ));
            }
        }
    }

    private void UpdateMultiPickSalesData(Guid? saleId)
    {
        // Any exception is logged and swallowed. Collections assigned before the failing step keep
        // their new values, and the rest stay as they were.
        try
        {
            foreach (var sale in DataModel.MultiPickSalesList)
            {
                // Finished sales get the "correct" colour, started ones the "greater" colour, and
                // untouched ones the "less" colour.
                sale.TextColor = sale.IsFinished
                    ? BaseClassAggregatedService.ColorService.GetColorByResourceId(BaseClassAggregatedService.ColorService.ControlQuantityTextColorCorrect)
                    : sale.IsControlStarted
                        ? BaseClassAggregatedService.ColorService.GetColorByResourceId(BaseClassAggregatedService.ColorService.ControlQuantityTextColorGreater)
                        : BaseClassAggregatedService.ColorService.GetColorByResourceId(BaseClassAggregatedService.ColorService.ControlQuantityTextColorLess);
            }

            // The sort service gets a copy of the list together with the last scanned sale id, if
            // there is one.
            var sortedSales = _multiPickSaleSortService.Sort(DataModel.MultiPickSalesList.ToList(), saleId);

            // Only unfinished sales are sent for matching, with every product stat reduced to its
            // quantities. The result is ordered by priority, highest first, so salesIds runs from
            // most to least urgent.
            var enrichedSaleData = _multiPickSalesProductMatchService.GetSaleStats(
                sortedSales
                    .Where(s => !s.IsFinished)
                    .Select(s => new MultiPickSaleControlModel(
                        s.Id,
                        s.SaleStateId,
                        new MultiPickSaleControlModel.ControlLocationModel { Id = s.ControlLocation?.Id },
                        s.AllowDispatchWithMissingProducts))
                    .ToList(),
                DataModel.SaleProductsStats
                    .Select(s => new MultiPickSaleProductModel(s.ProductId, s.SaleId, s.QuantityOrdered, s.QuantityPicked, s.QuantityControlled))
                    .ToList()
            ).OrderByDescending(s => s.Priority).ToList();

            var salesIds = enrichedSaleData.Select(s => s.SaleId).ToList();

            // Sorting on false before true puts products still short of their ordered quantity
            // first. Within each group, products follow their sale's place in salesIds, and sales
            // missing from it get -1. Example: with salesIds [B, A], an uncontrolled product of
            // finished sale C, an uncontrolled one of A and a controlled one of B come out as C,
            // A, B.
            DataModel.SaleProductsStats = new MvxObservableCollection<SaleProductStatViewModel>(DataModel.SaleProductsStats
                .OrderBy(p => p.QuantityControlled >= p.QuantityOrdered)
                .ThenBy(p => salesIds.IndexOf(p.SaleId)).ToList()
            );

            // Only sales that are started or finished get their product list attached, taken from
            // the freshly ordered stats.
            foreach (var sale in sortedSales.Where(s => s.IsControlStarted || s.IsFinished).ToList())
            {
                sale.Products = DataModel.SaleProductsStats.Where(p => p.SaleId == sale.Id).ToList();
            }

            // The new collection keeps the order from the sort service, not the priority order.
            DataModel.MultiPickSalesList = new MvxObservableCollection<SaleInControlMultiPickModel>(sortedSales);
        }
        catch (Exception ex)
        {
            BaseClassAggregatedService.LoggerService.CreateEvent($"{ex.Message}").AddException(ex).LogError();
        }
    }

    public void CheckIfControlCanBeFinished()
    {
        // Quantities are compared with picked, not ordered, amounts. An empty stats list counts as
        // finishable.
        ControlCanBeFinished = DataModel.SaleProductsStats.All(p => p.QuantityControlled >= p.QuantityPicked);
    }

    public void NavigateToProductStatsForm()
    {
        OnPagenumberSet?.Invoke(this, new PageNumberSetEventArgs { Page = 2 });
    }

    public void NavigateToProductForm()
    {
        OnPagenumberSet?.Invoke(this, new PageNumberSetEventArgs { Page = 3 });
    }

    private async Task FinishControlHandler()
    {
        // Finishing the control only closes this view model.
        await Close();
    }

    public async Task PrintWaybill(Guid saleId)
    {
        // The single sale id is wrapped in a one-element collection for the print service.
        await _printWaybillService.PrintSaleWaybills([saleId]);
    }

    /// <summary>
    /// Published when a product is confirmed. ProductFromSaleId is the sale whose header the
    /// subscription shows.
    /// </summary>
    public class ProductConfirmedNotificationModel : MvxMessage
    {
        public Guid ProductFromSaleId { get; }

        public ProductConfirmedNotificationModel(Guid productFromSaleId, object sender) : base(sender)
        {
            ProductFromSaleId = productFromSaleId;
        }
    }
}
