/*
 * Drives the multi-pick sales list: it mirrors the parent's MultiPickSalesList into selectable
 * rows, decides whether the bulk print and bulk confirm buttons show, and runs those bulk actions.
 * State is shared through ParentViewModel.DataModel, where SelectedSaleId is read when rows are
 * built and written when a row is tapped or a message arrives. Messenger subscriptions exist only
 * on tablets, and ConfigureSubscriptions and DisposeSubscriptions apply the same device check so
 * they pair up. Row visuals follow each row's own IsSelected setter, so a selection change needs
 * no list rebuild.
 */
using System.Threading.Tasks;
using EasyStorage.Common.Infrastructure.Api;
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;
using EasyStorage.Mobile.Core.Infrastructure.Enums;
using EasyStorage.Mobile.Core.Infrastructure.Extensions;
using EasyStorage.Mobile.Core.Modules.Common.Services;
using EasyStorage.Mobile.Core.Models.Sale;
using EasyStorage.Web.Client.Api.Mobile.Modules.Control.Control.ControlView;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using MvvmCross.Logging;
using System.Linq;
using System;
using System.Collections.Generic;
using System.Drawing;
using EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.Models;
using Environment = System.Environment;

namespace EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.ViewModels.MultiPick.TabsView;

public class ControlMultiPickSalesListViewModel : ChildBaseViewModel<ControlMultiPickMainViewModel>
{
    /// <summary>
    /// Set only on tablets and released in DisposeSubscriptions.
    /// </summary>
    private MvxSubscriptionToken _notifySaleFinishedSubscription;
    private MvxSubscriptionToken _productConfirmedSubscription;
    /// <summary>
    /// Used only by the print-all command; single-sale printing goes through the parent's
    /// PrintWaybill.
    /// </summary>
    private readonly PrintWaybillService _printWaybillService;
    public ControlMultiPickSalesListViewModel(IBaseClassAggregatedService baseClassAggregatedService, PrintWaybillService printWaybillService) : base(baseClassAggregatedService)
    {
        _printWaybillService = printWaybillService;
    }

    public override void ConfigureSubscriptions()
    {
        // Phones get no subscriptions, so selection there changes only by tapping rows.
        if (BaseClassAggregatedService.DeviceTypeService.DeviceType == DeviceTypeEnum.Tablet)
        {
            // A finished sale clears the selection and un-highlights every row.
            _notifySaleFinishedSubscription = BaseClassAggregatedService.Messenger.SubscribeOnMainThread<NotifySaleFinishedMessage>(_ =>
            {
                SetSelectedSaleId(null);
            });

            _productConfirmedSubscription = BaseClassAggregatedService.Messenger.SubscribeOnMainThread<ControlMultiPickMainViewModel.ProductConfirmedNotificationModel>(c =>
            {
                // With the one-sale-at-a-time setting on, the first confirmed product picks its
                // sale: with nothing selected, confirming a product from sale X selects X, while
                // later confirmations leave an existing selection as is.
                if (BaseClassAggregatedService.GlobalStateService.CurrentUserControlZoneSettings.MultiPickControlControlOneSaleAtTheTime)
                {
                    if (ParentViewModel.DataModel.SelectedSaleId == null)
                    {
                        SetSelectedSaleId(c.ProductFromSaleId);
                    }
                }
            });
        }
    }

    public override void DisposeSubscriptions()
    {
        // Same device check as ConfigureSubscriptions, so only tokens created there are disposed.
        if (BaseClassAggregatedService.DeviceTypeService.DeviceType == DeviceTypeEnum.Tablet)
        {
            _notifySaleFinishedSubscription?.DisposeIfNotNull();
            _productConfirmedSubscription?.DisposeIfNotNull();
        }
    }

    public override void SetupPropertyWatchers()
    {
        // Runs each time the parent's MultiPickSalesList changes; the rows and both button flags
        // are rebuilt from scratch.
        WatchProperty(ParentViewModel.DataModel, nameof(ParentViewModel.DataModel.MultiPickSalesList), () =>
        {
            // Selection survives a rebuild because each row's IsSelected is recomputed from
            // DataModel.SelectedSaleId. The two background colors are assigned before IsSelected
            // in the initializer, which matters because the IsSelected setter copies one of them
            // into BackgroundColor.
            MultiPickSalesListToDisplay = new MvxObservableCollection<MultiPickSalesListRow>(
                ParentViewModel.DataModel.MultiPickSalesList.Select(s => new MultiPickSalesListRow
                {
                    SaleId = s.Id,
                    BackgroundColorTransparent = BaseClassAggregatedService.ColorService.GetColorByResourceId(BaseClassAggregatedService.ColorService.TransparentColor),
                    BackgroundColorSelected = BaseClassAggregatedService.ColorService.GetColorByResourceId(BaseClassAggregatedService.ColorService.SelectedItemBackroundColor),
                    IsSelected = s.Id == ParentViewModel.DataModel.SelectedSaleId,
                    SaleInfo = s.SaleInfo,
                    TextColor = s.TextColor,
                    IsCancelled = s.IsCancelled,
                    ControlLocationBarcode = s.ControlLocationBarcode,
                    IsFinished = s.IsFinished,
                    ShippingCustomerName = s.ShippingCustomerName,
                    ShippingCustomerPhoneNumber = s.ShippingCustomerPhoneNumber,
                    InvoiceCustomerName = s.InvoiceCustomerName,
                    InvoiceCustomerPhoneNumber = s.InvoiceCustomerPhoneNumber,
                    CarrierName = s.CarrierName,
                    PrintWaybillCommand = new MvxAsyncCommand(async () => await ParentViewModel.PrintWaybill(s.Id)),
                    Products = string.Join(Environment.NewLine, s.Products?.Select(p => p.ControlInfo).ToList() ?? []),
                    AllowDispatchWithMissingProducts = s.AllowDispatchWithMissingProducts
                }));

            if (ParentViewModel.DataModel.MultiPickSalesList.Any())
            {
                // Starts true and only ever turns false; it holds when every sale orders the same
                // products in the same total quantities.
                bool testIfAllSalesContainsSameProducts = true;
                // Distinct drops repeated sale ids, so a sale listed twice is compared once.
                List<Guid> salesIds = ParentViewModel.DataModel.MultiPickSalesList.Select(s => s.Id).Distinct().ToList();
                Guid firstSaleId = salesIds.First();

                // Maps product id to the summed QuantityOrdered of the first sale, adding up
                // several stat rows for one product, so rows A:1 and A:2 give A:3.
                Dictionary<Guid, int> firstSaleProductsWithSumByQuantityOrdered = ParentViewModel.DataModel.SaleProductsStats
                    .Where(s => s.SaleId == firstSaleId)
                    .GroupBy(s => s.ProductId)
                    .ToDictionary(s => s.Key, s => s.Sum(p => p.QuantityOrdered));

                foreach (Guid saleId in salesIds.Skip(1))
                {
                    Dictionary<Guid, int> otherSaleProductsWithSumByQuantityOrdered = ParentViewModel.DataModel.SaleProductsStats
                        .Where(s => s.SaleId == saleId)
                        .GroupBy(s => s.ProductId)
                        .ToDictionary(s => s.Key, s => s.Sum(p => p.QuantityOrdered));

                    // Different product counts settle the mismatch without comparing entries.
                    if (firstSaleProductsWithSumByQuantityOrdered.Count != otherSaleProductsWithSumByQuantityOrdered.Count)
                    {
                        testIfAllSalesContainsSameProducts = false;
                        break;
                    }

                    // With equal counts, every first-sale product must exist in the other sale
                    // with the same sum: {A:3, B:1} against {A:3, B:2} fails on B. A sale with no
                    // stats rows yields an empty map, which only matches another empty map.
                    foreach (KeyValuePair<Guid, int> productIdWithSumByQuantityOrdered in firstSaleProductsWithSumByQuantityOrdered)
                    {
                        if (!otherSaleProductsWithSumByQuantityOrdered.ContainsKey(productIdWithSumByQuantityOrdered.Key) ||
                            firstSaleProductsWithSumByQuantityOrdered[productIdWithSumByQuantityOrdered.Key] != otherSaleProductsWithSumByQuantityOrdered[productIdWithSumByQuantityOrdered.Key]
                           )
                        {
                            testIfAllSalesContainsSameProducts = false;
                            // Leaves only the inner loop; the outer loop goes on but cannot reset
                            // the flag.
                            break;
                        }
                    }
                }

                bool noneSalesChangeCarrierServiceType = ParentViewModel.DataModel.MultiPickSalesList.All(s => !s.CarrierRequireServiceTypeChange);
                // SaleState values are compared by order: every sale must be at least Picked,
                // while the next line needs at least one sale still below Verified.
                bool allSalesInCheckoutState = ParentViewModel.DataModel.MultiPickSalesList.All(s => s.SaleStateId >= EasyStorage.Common.Modules.Sale.Sale.SaleState.Picked);
                bool atLeastOneSaleWithoutInfFields = ParentViewModel.DataModel.MultiPickSalesList.Any(s => s.SaleStateId < EasyStorage.Common.Modules.Sale.Sale.SaleState.Verified);

                // Printing all needs identical contents and every sale picked.
                PrintAllWaybillsVisible = testIfAllSalesContainsSameProducts && allSalesInCheckoutState;

                // Bulk confirm also needs an unverified sale to act on and no sale requiring a
                // carrier service type change.
                ConfirmAllWithoutControlVisible = testIfAllSalesContainsSameProducts && allSalesInCheckoutState && atLeastOneSaleWithoutInfFields && noneSalesChangeCarrierServiceType;

                return;
            }

            // An empty list hides both buttons.
            PrintAllWaybillsVisible = false;
            ConfirmAllWithoutControlVisible = false;
        });
    }

    private IMvxAsyncCommand _printAllWaybillsCommand;
    /// <summary>
    /// Created once on first read and reused afterwards.
    /// </summary>
    public IMvxAsyncCommand PrintAllWaybillsCommand => _printAllWaybillsCommand ??= new MvxAsyncCommand(PrintAllWaybills);

    private bool _printAllWaybillsVisible;
    public bool PrintAllWaybillsVisible
    {
        get => _printAllWaybillsVisible;
        set => SetProperty(ref _printAllWaybillsVisible, value);
    }

    private async Task PrintAllWaybills()
    {
        // Sends the id of every listed sale, in list order, in one call.
        await _printWaybillService.PrintSaleWaybills(ParentViewModel.DataModel.MultiPickSalesList.Select(s => s.Id).ToList());
    }

    private IMvxAsyncCommand _confirmAllWithoutControlCommand;
    public IMvxAsyncCommand ConfirmAllWithoutControlCommand => _confirmAllWithoutControlCommand ??= new MvxAsyncCommand(ConfirmAllWithoutControl);

    private bool _confirmAllWithoutControlVisible;
    public bool ConfirmAllWithoutControlVisible
    {
        get => _confirmAllWithoutControlVisible;
        set => SetProperty(ref _confirmAllWithoutControlVisible, value);
    }

    private async Task ConfirmAllWithoutControl()
    {
        // Sends one entry per sale product stats row, not per sale. quantityChange is the picked
        // amount not yet controlled, so 5 picked and 3 controlled gives 2. The control zone id is
        // null when no login settings are stored.
        ApiResultBaseModel request = await BaseClassAggregatedService.HttpApiClientFactory.GetMobileApiAuthorizedClient().Execute(new ConfirmAllMultiPickSalesWithoutControlRequest(ParentViewModel.DataModel.SaleProductsStats.Select(sps => new ConfirmAllMultiPickSalesWithoutControlRequest.ConfirmSaleProductModel(
                    saleId: sps.SaleId,
                    productId: sps.ProductId,
                    saleState: sps.SaleStateId,
                    quantityPicked: sps.QuantityPicked,
                    quantityChange: sps.QuantityPicked - sps.QuantityControlled//Missing products
                ))
                .ToList(),
            BaseClassAggregatedService.PersistentSettingsService.GetLoginSettings()?.ControlZoneId));

        if (request.Success)
        {
            // The refresh is awaited first so the follow-up check works on the reloaded stats and
            // list.
            await ParentViewModel.RefreshStatsAndSaleList();
            ParentViewModel.UpdateMultiPickSalesDataAndCheckIfControlCanBeFinished();
        }
        else
        {
            // Failure shows only a generic error key; nothing is refreshed.
            BaseClassAggregatedService.NotificationService.Notify("global_unknown_error");
        }
    }

    private IMvxCommand<MultiPickSalesListRow> _saleClickedCommand;
    public IMvxCommand<MultiPickSalesListRow> SaleClickedCommand => _saleClickedCommand ??= new MvxCommand<MultiPickSalesListRow>(SaleClicked);

    private void SaleClicked(MultiPickSalesListRow saleListRowModel)
    {
        // Tapping the selected row clears the selection; tapping any other row moves the selection
        // there.
        SetSelectedSaleId(saleListRowModel.IsSelected ? null : saleListRowModel.SaleId);
    }

    private void SetSelectedSaleId(Guid? selectedSaleId)
    {
        // DataModel is written first so the shared selection stays in step for the parent and for
        // later row rebuilds.
        ParentViewModel.DataModel.SelectedSaleId = selectedSaleId;
        // Loops over the rows from the watcher's latest rebuild; a null id deselects every row.
        foreach (MultiPickSalesListRow multiPickSalesListRow in MultiPickSalesListToDisplay)
        {
            multiPickSalesListRow.IsSelected = multiPickSalesListRow.SaleId == selectedSaleId;
        }
    }

    private MvxObservableCollection<MultiPickSalesListRow> _multiPickSalesListToDisplay;
    public MvxObservableCollection<MultiPickSalesListRow> MultiPickSalesListToDisplay
    {
        get => _multiPickSalesListToDisplay;
        set => SetProperty(ref _multiPickSalesListToDisplay, value);
    }

    /// <summary>
    /// One display row per sale, built only by the watcher; apart from the selection and background
    /// color, its fields are set once at build time and raise no change notification.
    /// </summary>
    public class MultiPickSalesListRow : MvxViewModel
    {
        private Color _backgroundColor;
        public Color BackgroundColor
        {
            get => _backgroundColor;
            set => SetProperty(ref _backgroundColor, value);
        }

        public Guid SaleId { get; set; }

        private bool _isSelected;
        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                SetProperty(ref _isSelected, value);
                // Recomputed on every assignment, even when the value is unchanged, so a row built
                // with IsSelected false still gets the transparent color.
                BackgroundColor = _isSelected ? BackgroundColorSelected : BackgroundColorTransparent;
            }
        }
        public string SaleInfo { get; set; }
        public Color TextColor { get; set; }
        public bool IsCancelled { get; set; }
        public string ControlLocationBarcode { get; set; }
        public bool IsFinished { get; set; }
        public string ShippingCustomerName { get; set; }
        public string ShippingCustomerPhoneNumber { get; set; }
        public string InvoiceCustomerName { get; set; }
        public string InvoiceCustomerPhoneNumber { get; set; }
        public string CarrierName { get; set; }
        public bool AllowDispatchWithMissingProducts { get; set; }
        public IMvxAsyncCommand PrintWaybillCommand { get; set; }
        public string Products { get; set; }
        public Color BackgroundColorTransparent { get; set; }
        public Color BackgroundColorSelected { get; set; }
    }
}
