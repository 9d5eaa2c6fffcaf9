/*
 * Runs the product-confirmation step of multi-pick control. A product placed in the parent's
 * DataModel.ProductToConfirm is matched to the best unfinished sale and confirmed through the
 * mobile API, and once every picked product of that sale is controlled, the whole sale's control
 * is finished, with a carrier service type chosen if needed. State is shared with the parent view
 * model through its DataModel, whose MultiPickSalesList, SaleProductsStats and ProductToConfirm
 * are watched with WatchProperty. InitializeView must run first, because the login settings it
 * loads supply the ControlZoneId used by every request. On tablets confirmation starts as soon as
 * a product arrives; on phones the Confirm command starts it. Once the form is locked, both the
 * normal path and the catch path end in UnlockForm, which resets the model and records the
 * outcome.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using EasyStorage.Common.Infrastructure.Exceptions;
using EasyStorage.Common.Infrastructure.HttpClient;
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;
using EasyStorage.Mobile.Core.Infrastructure.Dialogs.DialogService;
using EasyStorage.Mobile.Core.Infrastructure.Dispatchers;
using EasyStorage.Mobile.Core.Infrastructure.Enums;
using EasyStorage.Mobile.Core.Infrastructure.Notification;
using EasyStorage.Mobile.Core.Models.Messenger.Control;
using EasyStorage.Mobile.Core.Models.Notifications.Control;
using EasyStorage.Mobile.Core.Models.Product;
using EasyStorage.Mobile.Core.Models.Sale;
using EasyStorage.Mobile.Core.Models.Settings;
using EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.Controls.DispatchPackagesControlView;
using EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.Models;
using EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.Services;
using EasyStorage.Web.Client.Api.Mobile.Modules.Control.Control.ControlView;
using static EasyStorage.Web.Client.Api.Mobile.Modules.Shared.Shared.GetSharedDataResponse;
using DialogService = EasyStorage.Mobile.Core.Infrastructure.Dialogs.DialogService;
using Serilog.Events;

namespace EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.ViewModels.MultiPick.TabsView;

/// <summary>
/// Child of ControlMultiPickMainViewModel: it reads ParentViewModel.Sale and
/// ParentViewModel.DataModel and calls back into the parent to refresh, update and check whether
/// control can be finished.
/// </summary>
public class ControlMultiPickProductFormViewModel : ChildBaseViewModel<ControlMultiPickMainViewModel, SaleListRowModel>
{
    private readonly IMultiPickSalesProductMatchService _multiPickSalesProductMatchService;
    private readonly IMultiPickControlNotificationService _multiPickControlNotificationService;
    private readonly ICustomToastService _customToastService;
    private readonly ControlProductsCacheBuilderService _controlProductsCacheBuilderService;
        
    /// <summary>
    /// Null until InitializeView runs; its ControlZoneId is checked before each confirmation and
    /// sent with both the confirm and the finish requests.
    /// </summary>
    private LoginSettingsModel _persistentLoginSettings;
    /// <summary>
    /// One-shot guard, so the package-control visibility and metadata are worked out only the first
    /// time a non-empty sale list is seen.
    /// </summary>
    private bool _dispatchPackagesControlInitialized;
    private bool _productFormIsLocked;
    private string _productText;
    /// <summary>
    /// Captured in InitModel; tablets confirm automatically when a product arrives, phones wait for
    /// the Confirm command.
    /// </summary>
    private DeviceTypeEnum _deviceType;
    private bool _isFormValid;
    private string _wrongProductCode;
    private Guid _ownerId;
    private int _amount;
    private int _keyboardValue;
    private PreviousScannedProductModel _previousScannedProduct;
    /// <summary>
    /// Backing field of MultiPickProductScanned.
    /// </summary>
    private bool _productScanned;
    private MvxObservableCollection<ProductAutocompleteItemModel> _productsCache;
    private bool _productControlDisabled;
    private bool _confirmButtonVisible;
    private bool _packagesControlVisible;
    private DispatchPackagesControlViewModel.DispatchPackageMetadata _packageMetadata;
    /// <summary>
    /// Read when non-null: its DispatchPackageId goes with the confirm request and its TotalWeight
    /// is updated from the response. This class assigns it only through the property setter.
    /// </summary>
    private DispatchPackagesControlViewModel.DispatchPackageModel _packageModel;
    private IMvxCommand _confirm;

    /// <summary>
    /// Factory for the sale-details view shown in the finish notification. It is invoked without a
    /// null check, so it must be set before a sale finishes while the show-details setting is on.
    /// </summary>
    public Func<object> CreateCurrentControlledSaleDetailsControl { get; set; }

    /// <summary>
    /// Factory for the header view of the carrier service type dialog. It is invoked without a null
    /// check whenever that dialog is built.
    /// </summary>
    public Func<object> CreateCurrentControlledSaleFinishControlHeaderControl { get; set; }

    public ControlMultiPickProductFormViewModel(
        IBaseClassAggregatedService baseClassAggregatedService,
        IMultiPickSalesProductMatchService multiPickSalesProductMatchService,
        IMultiPickControlNotificationService multiPickControlNotificationService,
        ICustomToastService customToastService,
        ControlProductsCacheBuilderService controlProductsCacheBuilderService
    ) : base(baseClassAggregatedService)
    {
        _multiPickSalesProductMatchService = multiPickSalesProductMatchService;
        _multiPickControlNotificationService = multiPickControlNotificationService;
        _customToastService = customToastService;
        _controlProductsCacheBuilderService = controlProductsCacheBuilderService;
    }

    /// <summary>
    /// Completes synchronously: the login settings are loaded before InitModel, and the finished
    /// task is returned.
    /// </summary>
    public override Task InitializeView()
    {
        _persistentLoginSettings = BaseClassAggregatedService.PersistentSettingsService.GetLoginSettings();
        InitModel();

        return Task.CompletedTask;
    }

    public override void SetupPropertyWatchers()
    {
        WatchProductToConfirm();
        WatchSaleProductStats();
        WatchMultiPickSales();
    }

    /// <summary>
    /// Reacts to this view model's own property changes.
    /// </summary>
    protected override async void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        switch (e.PropertyName)
        {
            // Any non-blank text, typed or scanned, dismisses the toast currently shown.
            case nameof(ProductText):
                if (!string.IsNullOrWhiteSpace(ProductText))
                {
                    _customToastService.CancelCurrentToast();
                }
                break;
            // The view reports an unrecognised code here. The alarm plays and the attempt is
            // recorded as a failure with amount 0 and the code as the display name; UnlockForm
            // also resets the form.
            case nameof(WrongProductCode):
                if (!string.IsNullOrEmpty(WrongProductCode))
                {
                    BaseClassAggregatedService.AudioService.PlayDangerAlarmShort();

                    await UnlockForm(
                        new MultiPickSalesControlProductConfirmed(
                            false,
                            null,
                            0,
                            productDisplayName: WrongProductCode,
                            BaseClassAggregatedService.LocalizationService.GetString(
                                "control_confirm_wrong_product_barcode"
                            )
                        )
                    );
                }

                break;
            // A positive keyboard entry becomes the amount, for example 5 gives Amount 5. Zero or
            // a negative value falls back to 1.
            case nameof(KeyboardValue):
                if (KeyboardValue > 0)
                {
                    Amount = KeyboardValue;
                }
                else
                {
                    Amount = 1;
                }
                break;
        }
    }

    /// <summary>
    /// The first time the sale list is non-empty, decides whether the dispatch package control is
    /// shown. The distinct ControlProfileId values of all sales are gathered, and the first tenant
    /// control profile, in tenant list order, whose Id is among them supplies
    /// TrackDispatchPackageContents. For example, sales with profiles A, A, B give the set {A, B},
    /// and whichever of A or B comes first in the tenant list decides. If no profile matches, the
    /// control stays hidden.
    /// </summary>
    private void WatchMultiPickSales()
    {
        WatchProperty(
            ParentViewModel.DataModel,
            nameof(ParentViewModel.DataModel.MultiPickSalesList),
            () =>
            {
                if (!_dispatchPackagesControlInitialized && ParentViewModel.DataModel.MultiPickSalesList != null &&
                    ParentViewModel.DataModel.MultiPickSalesList.Any())
                {
                    PackagesControlVisible = BaseClassAggregatedService.GlobalStateService.ServerSideTenantSettings.ControlSettings.ControlProfiles.FirstOrDefault(
                                                 (TenantSettingsMobileViewModel.ControlSettingsModel.ControlProfileSettingsModel x) =>
                                                     ParentViewModel.DataModel.MultiPickSalesList
                                                         .Select((SaleInControlMultiPickModel s) => s.ControlProfileId).Distinct()
                                                         .Contains(x.Id))?
                                             .TrackDispatchPackageContents ??
                                             false;

                    // The metadata ties the package control to the parent sale's MultiPickId and
                    // Id.
                    if (PackagesControlVisible)
                    {
                        PackageMetadata =
                            new DispatchPackagesControlViewModel.DispatchPackageMetadata
                            {
                                MultiPickId = ParentViewModel.Sale.MultiPickId,
                                SaleId = ParentViewModel.Sale.Id
                            };
                    }

                    // Set even when the control stays hidden, so later changes to the list never
                    // recompute visibility.
                    _dispatchPackagesControlInitialized = true;
                }
            },
            callOnAttachedIfSourceIsMvxViewModel: false
        );
    }

    /// <summary>
    /// Every change of SaleProductsStats rebuilds the autocomplete cache. A new collection instance
    /// is assigned, so the ProductsCache property itself raises a change.
    /// </summary>
    private void WatchSaleProductStats()
    {
        WatchProperty(
            ParentViewModel.DataModel,
            nameof(ParentViewModel.DataModel.SaleProductsStats),
            () =>
            {
                ProductsCache = new MvxObservableCollection<ProductAutocompleteItemModel>(
                    _controlProductsCacheBuilderService
                        .BuildFromStats(ParentViewModel.DataModel.SaleProductsStats));
            },
            callOnAttachedIfSourceIsMvxViewModel: false
        );
    }

    /// <summary>
    /// IsFormValid follows whether a product is waiting. On tablets the amount is settled and
    /// confirmation starts at once. On phones Amount is only prefilled: the QuantityPicked of the
    /// first stat with that product id, in any sale, is used when it is above 0, otherwise the
    /// product's Quantity. For example, picked 3 gives Amount 3, and picked 0 with Quantity 2 gives
    /// Amount 2.
    /// </summary>
    private void WatchProductToConfirm()
    {
        WatchProperty(
            ParentViewModel.DataModel,
            nameof(ParentViewModel.DataModel.ProductToConfirm),
            async () =>
            {
                IsFormValid = ParentViewModel.DataModel.ProductToConfirm != null;

                if (ParentViewModel.DataModel.ProductToConfirm == null)
                    return;

                if (_deviceType == DeviceTypeEnum.Tablet)
                {
                    // A non-zero KeyboardValue means the operator typed a quantity before
                    // scanning, and OnPropertyChanged has already copied it into Amount, so only
                    // an untouched keyboard takes the scanned Quantity.
                    if (KeyboardValue == 0)
                    {
                        Amount = ParentViewModel.DataModel.ProductToConfirm.Quantity;
                    }

                    await ConfirmProductAmount();
                }
                else
                {
                    // A null stats list or a missing stat makes productFromSale null. The lifted
                    // comparison below is then false, so the scanned Quantity is used.
                    var productFromSale = ParentViewModel.DataModel.SaleProductsStats?.FirstOrDefault(ps =>
                        ps.ProductId == ParentViewModel.DataModel.ProductToConfirm.Id);
                    if (productFromSale?.QuantityPicked > 0)
                    {
                        Amount = productFromSale.QuantityPicked;
                    }
                    else
                    {
                        Amount = ParentViewModel.DataModel.ProductToConfirm.Quantity;
                    }
                }
            },
            callOnAttachedIfSourceIsMvxViewModel: false
        );
    }

    /// <summary>
    /// Called by InitializeView and again after every confirmation attempt through UnlockForm. The
    /// confirm button is shown only on phones, because tablets confirm automatically.
    /// ParentViewModel.Sale must be non-null here.
    /// </summary>
    public void InitModel()
    {
        _deviceType = BaseClassAggregatedService.DeviceTypeService.DeviceType;
        ConfirmButtonVisible = _deviceType == DeviceTypeEnum.Phone;
        
        ProductText = string.Empty;
        OwnerId = ParentViewModel.Sale.OwnerId;
        KeyboardValue = 0;
        // Amount is set last, so the device default (tablet 1, phone 0) replaces the 1 that
        // resetting KeyboardValue to 0 can produce through OnPropertyChanged. On phones the
        // product watcher later fills in the real value.
        Amount = _deviceType == DeviceTypeEnum.Tablet ? 1 : 0;
    }

    /// <summary>
    /// Shared entry for the Confirm command and the tablet auto-confirm path. It does nothing
    /// unless a product was present at the watcher's last run.
    /// </summary>
    private async Task ConfirmProductAmount()
    {
        if (IsFormValid)
        {
            await ConfirmProductInMultiPickGroup();
        }
    }

    /// <summary>
    /// If the carrier needs a service type change, the service types that do not need one are
    /// fetched. With more than one result the user picks in a dialog; with exactly one, its Id is
    /// used directly; with none, a failed call or missing data, the sale is finished with a null
    /// service type. For example, 0 types give null, 1 gives its Id, and 3 open the dialog.
    /// </summary>
    private async Task FinishControl(
        Guid saleId,
        Guid? carrierId,
        bool carrierRequireServiceTypeChange,
        Guid productId,
        FinishSaleControlWithSettingPackageModel finishedSaleModel
    )
    {
        if (carrierRequireServiceTypeChange)
        {
            var carrierServiceTypesThatDoesntRequireServiceTypeChangeResponse =
                await BaseClassAggregatedService.HttpApiClientFactory.GetMobileApiAuthorizedClient()
                    .Execute(new GetSaleCarrierServiceTypesThatDoesntRequireServiceTypeChangeRequest(carrierId));

            if (carrierServiceTypesThatDoesntRequireServiceTypeChangeResponse?.ResponseData?.CarrierServiceTypeWithDimensions != null
                && carrierServiceTypesThatDoesntRequireServiceTypeChangeResponse.ResponseData.CarrierServiceTypeWithDimensions.Any())
            {
                if (carrierServiceTypesThatDoesntRequireServiceTypeChangeResponse.ResponseData.CarrierServiceTypeWithDimensions.Count > 1)
                {
                    await ShowCarrierServiceTypeSelectionDialogAndFinishSale(saleId, productId, finishedSaleModel,
                        carrierServiceTypesThatDoesntRequireServiceTypeChangeResponse);
                }
                else
                {
                    await FinishSaleAndHandleSaleControlFinish(saleId, productId,
                        carrierServiceTypesThatDoesntRequireServiceTypeChangeResponse
                            .ResponseData
                            .CarrierServiceTypeWithDimensions
                            .First()
                            .Id,
                        finishedSaleModel);
                }
                // Returns so that the fallback finish call below does not run a second time.
                return;
            }
        }
        
        await FinishSaleAndHandleSaleControlFinish(saleId, productId, null, finishedSaleModel);
    }

    /// <summary>
    /// The options shown are the ShortNames. The chosen name is mapped back with First, so if two
    /// types share a ShortName, the first one's Id is used.
    /// </summary>
    private async Task ShowCarrierServiceTypeSelectionDialogAndFinishSale(Guid saleId, Guid productId,
        FinishSaleControlWithSettingPackageModel finishedSaleModel,
        HttpResult<GetSaleCarrierServiceTypesThatDoesntRequireServiceTypeChangeResponse>
            carrierServiceTypesThatDoesntRequireServiceTypeChangeResponse)
    {
        var carrierServiceTypesToChoice = carrierServiceTypesThatDoesntRequireServiceTypeChangeResponse
            .ResponseData.CarrierServiceTypeWithDimensions.Select(c => c.ShortName).ToList();

        using var dialog = await BaseClassAggregatedService.DialogService.CreateDialogWithSingleSelect(
            "ControlMultiPickSelectCarrierServiceTypeDialog",
            carrierServiceTypesToChoice,
            async (DialogService.IDialogModel d, string s) =>
            {
                var selectedCarrierServiceTypeId = carrierServiceTypesThatDoesntRequireServiceTypeChangeResponse
                    .ResponseData
                    .CarrierServiceTypeWithDimensions
                    .First(c => c.ShortName == s)
                    .Id;

                await FinishSaleAndHandleSaleControlFinish(saleId, productId, selectedCarrierServiceTypeId,
                    finishedSaleModel);
                
                // Published only after the finish call completes, so listeners see the sale
                // already finished.
                BaseClassAggregatedService.Messenger.Publish(
                    new ControlCarrierPackageTypeSelectedNotification(this));
            },
            new DialogService.DialogOptionsModel
            {
                Title = BaseClassAggregatedService.LocalizationService.GetString(
                    "sale_parcel_size_choice_dialog_title"
                ),
                HeaderView = CreateCurrentControlledSaleFinishControlHeaderControl()
            }
        );
        // Show yields a task that itself produces a task; the double await waits for the inner one
        // too. The method therefore returns, and the dialog is disposed, only after that
        // completes.
        await await dialog.Show();
    }

    /// <summary>
    /// Sends the finish request with the control zone, the chosen service type, the sale's control
    /// location and the number of sales whose control has not started. For example, 4 sales with 1
    /// not started sends 1. On success the parent stats are refreshed first, so the ProductsStats
    /// copied into the finish model reflect the server. A cancelled sale gets only a notice. A
    /// successful finish may print the waybill, announces the finished sale, and may show the
    /// single-scan or multi-scan details. A failed response is handed to error processing by its
    /// code.
    /// </summary>
    private async Task FinishSaleAndHandleSaleControlFinish(Guid saleId, Guid productId, Guid? selectedCarrierServiceTypeId,
        FinishSaleControlWithSettingPackageModel finishedSaleModel)
    {
        var response = await BaseClassAggregatedService.HttpApiClientFactory.GetMobileApiAuthorizedClient()
            .Execute(
                new FinishWholeSaleControlRequest(saleId, false, _persistentLoginSettings.ControlZoneId,
                    selectedCarrierServiceTypeId, true, finishedSaleModel.ControlLocationId,
                    ParentViewModel.DataModel.MultiPickSalesList.Count(s => !s.IsControlStarted)));

        if (response.Success)
        {
            await ParentViewModel.RefreshStatsAndSaleList();
            ParentViewModel.UpdateMultiPickSalesDataAndCheckIfControlCanBeFinished(saleId, productId);
            finishedSaleModel.ProductsStats =
                ParentViewModel.DataModel.SaleProductsStats.Where(p => p.SaleId == saleId).ToList();

            if (response.ResponseData?.SaleWasCancelled ?? false)
            {
                BaseClassAggregatedService.NotificationService.Notify(
                    BaseClassAggregatedService.LocalizationService.GetString(
                        "control_controlled_sale_has_been_cancelled"
                    )
                );
            }
            else if (response.ResponseData?.Success ?? false)
            {
                if (BaseClassAggregatedService.GlobalStateService.ServerSideTenantSettings.MobileSettings.ControlSettings.PrintSaleWaybill)
                {
                    await ParentViewModel.PrintWaybill(saleId);
                }

                BaseClassAggregatedService.Messenger
                    .Publish(new NotifySaleFinishedMessage(this));

                if (BaseClassAggregatedService.GlobalStateService.CurrentUserControlZoneSettings
                    .MultiPickShowSaleDetailsAfterSaleControlIsFinished)
                {
                    if (finishedSaleModel.ControlFinishedWithSingleItem)
                    {
                        _multiPickControlNotificationService.NotifyControlWithSingleScanFinished(
                            finishedSaleModel, CreateCurrentControlledSaleDetailsControl());
                    }
                    else
                    {
                        _multiPickControlNotificationService.NotifyControlWithMultiScanFinished(
                            finishedSaleModel, CreateCurrentControlledSaleDetailsControl());
                    }
                }
            }
        }
        else
        {
            BaseClassAggregatedService.ApiErrorProcessingService.ProcessErrorResponse(response.ErrorCode);
        }
    }
    
        /// <summary>
        /// Main confirmation flow: match the product to a sale, confirm it on the server, then
        /// record the outcome and notify the parent.
        /// </summary>
        public async Task ConfirmProductInMultiPickGroup()
        {
            try
            {
                // Returns before the form is locked, so the input stays enabled and no outcome is
                // recorded.
                if (!ValidateControlZoneId())
                    return;

                // Disables product input so that another scan cannot start a second confirmation
                // while this one is awaiting the server.
                LockForm();

                // Candidates are unfinished sales, narrowed to SelectedSaleId when one is
                // selected. For example, with a selected sale, at most that sale is passed; with
                // none selected, every unfinished sale is. All product stats, the product id and
                // Amount are passed along with them.
                var matchedSale =
                    _multiPickSalesProductMatchService.GetBestSaleForProductToControl(
                        ParentViewModel.DataModel.MultiPickSalesList
                            .Where(s => !s.IsFinished && (s.Id == ParentViewModel.DataModel.SelectedSaleId || ParentViewModel.DataModel.SelectedSaleId == null))
                            .Select(s =>
                                new MultiPickSaleControlModel(
                                    s.Id,
                                    s.SaleStateId,
                                    new MultiPickSaleControlModel.ControlLocationModel
                                    {
                                        Id = s.ControlLocation?.Id
                                    },
                                    s.AllowDispatchWithMissingProducts
                                ))
                            .ToList(),
                        ParentViewModel.DataModel.SaleProductsStats.Select(s =>
                            new MultiPickSaleProductModel(
                                s.ProductId,
                                s.SaleId,
                                s.QuantityOrdered,
                                s.QuantityPicked,
                                s.QuantityControlled
                            )
                        ).ToList(),
                        ParentViewModel.DataModel.ProductToConfirm.Id,
                        Amount
                    );

                // confirmed product was not found in any sale
                if (matchedSale == null)
                {
                    // The notice carries the code, barcode and amount, so the operator sees
                    // exactly what was rejected.
                    _multiPickControlNotificationService.NotifyNotMatchedProduct(
                        new NotMatchedProductNotificationModel
                        {
                            ProductCode = ParentViewModel.DataModel.ProductToConfirm.Code,
                            ProductBarcode = ParentViewModel.DataModel.ProductToConfirm.Barcode,
                            Amount = Amount
                        }
                    );

                    await UnlockForm(
                        new MultiPickSalesControlProductConfirmed(
                            false,
                            null,
                            Amount,
                            null,
                            BaseClassAggregatedService.LocalizationService.GetString(
                                "control_pick_scanned_product_is_not_from_sales"
                            )
                        )
                    );
                    return;
                }

                // First throws when no stat or sale matches the result; the outer catch then
                // records the attempt as failed.
                var product = ParentViewModel.DataModel.SaleProductsStats.First(p =>
                    p.ProductId == matchedSale.ProductId && p.SaleId == matchedSale.SaleId);
                var sale =
                    ParentViewModel.DataModel.MultiPickSalesList.First(p => p.Id == matchedSale.SaleId);

                bool success = true;

                // The sale state enum is compared by value. A sale not yet Picked that may not
                // ship with missing products is not confirmed on the server; the operator is only
                // notified and the attempt counts as failed.
                if (matchedSale.SaleStateId < EasyStorage.Common.Modules.Sale.Sale.SaleState.Picked && !matchedSale.AllowDispatchWithMissingProducts)
                {
                    HandleNotFullyPickedSaleProduct(matchedSale);
                    success = false;
                }
                else
                {
                    HttpResult<ConfirmProductInMultiPickResponse> result = null;

                    // Without a control zone no request is sent and result stays null. The error
                    // branch below requires a non-null result, so the null falls through to the
                    // not-Success branch.
                    if (!_persistentLoginSettings.ControlZoneId.HasValue)
                    {
                        BaseClassAggregatedService.NotificationService.Notify(
                            BaseClassAggregatedService.LocalizationService.GetString(
                                "control_multi_pick_control_zone_not_specified")
                        );
                    }
                    else
                    {
                        // The expression reduces to Amount; for example, Amount 2 with 5 already
                        // controlled gives 7 - 5 = 2.
                        var multiPickQuantityProductUsedInPicking = (Amount + product.QuantityControlled) -
                                                                    product.QuantityControlled;
                        var client = BaseClassAggregatedService.HttpApiClientFactory.GetMobileApiAuthorizedClient();
                        // The location comes from the match, and the package id is sent only when
                        // a dispatch package is selected.
                        result = await client.Execute(
                            new ConfirmProductInMultiPickRequest(
                                matchedSale.SaleId, matchedSale.ProductId, Amount,
                                multiPickQuantityProductUsedInPicking,
                                _persistentLoginSettings.ControlZoneId.Value, matchedSale.LocationId,
                                this.PackageModel?.DispatchPackageId));
                    }

                    // The error handler shows its own message and unlocks the form. Because
                    // success becomes false, the failure UnlockForm later in this method runs as
                    // well, and its PreviousScannedProduct, which has no message, replaces the
                    // handler's.
                    if (result != null && result.FailedOrWithoutResponseData())
                    {
                        await HandleProductConfirmationError(result);
                        success = false;
                    }
                    // product is not in dispatch zone
                    else if (result?.ResponseData.Success != true)
                    {
                        // Reached whenever the server did not report Success, including when
                        // result is null.
                        await HandleProductNotInDispatchZone(product);
                        success = false;
                    }
                    else if (result.ResponseData?.SaleWasCancelled ?? false)
                    {
                        // A product from a cancelled sale leaves success true, so the attempt is
                        // recorded with the success message.
                        await ActionsAfterCancelledSaleScanned(matchedSale,
                            result.ResponseData.LocationToPutCancelledSales?.Barcode);
                    }
                    else
                    {
                        // This path may also finish the whole sale's control when this product
                        // completes it.
                        await HandleProductConfirmedSuccessfully(sale, result, product, matchedSale);
                    }
                }

                // Success records the confirmed message in the correct colour. Failure records the
                // sale and product with no message, in the warning colour.
                if (success)
                {
                    var successMessage = BaseClassAggregatedService.LocalizationService.GetString(
                        "control_scanned_product_confirmed"
                    );
                    await UnlockForm(
                        new MultiPickSalesControlProductConfirmed(
                            true,
                            sale,
                            Amount,
                            product.ProductDisplayName,
                            successMessage
                        )
                    );
                }
                else
                {
                    await UnlockForm(
                        new MultiPickSalesControlProductConfirmed(
                            false,
                            sale,
                            Amount,
                            product.ProductDisplayName
                        )
                    );
                }

                // Runs after every outcome that reaches this point, successful or not.
                ParentViewModel.CheckIfControlCanBeFinished();

                BaseClassAggregatedService.Messenger.Publish(new ProductScannedMessage(this));
                    
                // With this tenant setting the operator returns to the product stats list after
                // each confirmation.
                if (BaseClassAggregatedService.GlobalStateService.ServerSideTenantSettings.MobileSettings.ControlSettings.GoBackToProductsListAfterProductConfirmation)
                {
                    ParentViewModel.NavigateToProductStatsForm();
                }
            }
            catch (Exception e)
            {
                // Logs the product and amount, then records a failure with no sale or message.
                // UnlockForm re-enables the form after the lock taken above.
                BaseClassAggregatedService.LoggerService.CreateEvent(
                        $"Error while confirming product amount in control. ProductId: {ParentViewModel.DataModel.ProductToConfirm.Id}. Amount: {Amount}"
                    )
                    .AddException(e)
                    .LogError();

                await UnlockForm(
                    new MultiPickSalesControlProductConfirmed(
                        false,
                        null,
                        Amount,
                        null
                    )
                );
            }
        }

        /// <summary>
        /// Refreshes from the server, so the local stats and sale list match what the server
        /// actually holds for this product.
        /// </summary>
        private async Task HandleProductNotInDispatchZone(SaleProductStatViewModel product)
        {
            BaseClassAggregatedService.NotificationService.Notify(
                BaseClassAggregatedService.LocalizationService.GetString(
                    "control_product_is_not_in_dispatch_zone"));
            BaseClassAggregatedService.AudioService.PlayDangerAlarmShort();
            await ParentViewModel.RefreshStatsAndSaleList();
            ParentViewModel.UpdateMultiPickSalesDataAndCheckIfControlCanBeFinished(product.SaleId,
                product.ProductId);
        }

        /// <summary>
        /// Applies the server's answer locally, then either finishes the sale or tells the operator
        /// where the product goes. It returns early while any product of the sale has
        /// QuantityControlled below QuantityPicked; otherwise it builds the finish model and
        /// finishes control through a retryable operation.
        /// </summary>
        private async Task HandleProductConfirmedSuccessfully(SaleInControlMultiPickModel sale,
            HttpResult<ConfirmProductInMultiPickResponse> result, SaleProductStatViewModel product,
            MultiPickControlSaleProductMatchedModel matchedSale)
        {
            // The server may assign a control location. Keeping it on the sale lets later
            // notifications and the finish model show its barcode.
            if (result.ResponseData?.ControlLocation != null)
            {
                sale.ControlLocation = new SaleInControlMultiPickModel.SaleInControlMultiPickControlLocation()
                {
                    Id = result.ResponseData?.ControlLocation?.Id,
                    Barcode = result.ResponseData?.ControlLocation?.Barcode
                };
            }

            if (this.PackageModel != null)
            {
                if (result.ResponseData?.DispatchPackageTotalWeight != null)
                {
                    this.PackageModel.TotalWeight = result.ResponseData.DispatchPackageTotalWeight.Value;
                }
            }
            
            // Local update made without a refresh. For example, 2 controlled plus Amount 3 gives
            // 5, which is then compared against QuantityPicked.
            product.QuantityControlled += Amount;

            BaseClassAggregatedService.Messenger.Publish(
                new ControlMultiPickMainViewModel.ProductConfirmedNotificationModel(sale.Id, this));

            BaseClassAggregatedService.AudioService.PlaySuccessAlarmShort();

            ParentViewModel.UpdateMultiPickSalesDataAndCheckIfControlCanBeFinished(product.SaleId,
                product.ProductId);

            // Checked over this sale's stats only. For example, one product picked 5 and
            // controlled 5 with another picked 2 and controlled 1 fails the check, so the sale
            // stays open.
            if (!ParentViewModel.DataModel.SaleProductsStats.Where(s => s.SaleId == matchedSale.SaleId)
                .All(s => s.QuantityControlled >= s.QuantityPicked))
            {
                var productsOfSale =
                    ParentViewModel.DataModel.SaleProductsStats.Where(s => s.SaleId == matchedSale.SaleId).ToList();
                // A single-product sale that still is not complete after a confirmation is logged
                // with its ordered and controlled quantities.
                if (productsOfSale.Count == 1)
                {
                    BaseClassAggregatedService.LoggerService
                        .CreateEvent(
                            $"Product confirmation - confirmed product in sale with single product but controll will not be finished. SaleId: {matchedSale.SaleId}, ProductId: {matchedSale.ProductId}")
                        .AddProperty("QuantityOrdered", productsOfSale.First().QuantityOrdered)
                        .AddProperty("QuantityControlledBeforeConfirmation", productsOfSale.First().QuantityControlled)
                        .LogInfo();
                }

                // Since && binds tighter than ||, the location notice is shown when
                // one-sale-at-a-time is off, or when it is on and no sale is selected. It is
                // skipped when the setting is on and a sale is selected.
                if (BaseClassAggregatedService.GlobalStateService.CurrentUserControlZoneSettings
                        .MultiPickControlControlOneSaleAtTheTime == false ||
                    BaseClassAggregatedService.GlobalStateService.CurrentUserControlZoneSettings
                        .MultiPickControlControlOneSaleAtTheTime && ParentViewModel.DataModel.SelectedSaleId == null)
                {
                    _multiPickControlNotificationService.NotifyProductScannedToLocation(product, Amount,
                        sale.ControlLocation?.Barcode);
                }

                return;
            }
            
            // Snapshot of the sale for the finish notification. ProductsStats is replaced with
            // refreshed data after the server finishes the sale.
            var finishedSaleModel = new FinishSaleControlWithSettingPackageModel
            {
                SaleId = sale.Id,
                SaleNumber = sale.SaleNumber,
                ReferenceNumber = sale.ReferenceNumber,
                InvoiceCustomerName = sale.InvoiceCustomerName,
                InvoiceCustomerPhoneNumber = sale.InvoiceCustomerPhoneNumber,
                ShippingCustomerName = sale.ShippingCustomerName,
                ShippingCustomerPhoneNumber = sale.ShippingCustomerPhoneNumber,
                ConfirmedAmount = Amount,
                ControlFinishedWithSingleItem = matchedSale.IsSingleItemControl,
                ControlLocationBarcode = sale.ControlLocation?.Barcode,
                ControlLocationId = sale.ControlLocation?.Id,
                CarrierIconName = sale.CarrierIconName,
                CarrierServiceTypeName = sale.CarrierServiceTypeName,
                ProductsStats = ParentViewModel.DataModel.SaleProductsStats.Where(p => p.SaleId == sale.Id)
                    .ToList(),
                ControlCanBeFinished = ParentViewModel.ControlCanBeFinished
            };
            
            try
            {
                var finishControlOperationDescription = BaseClassAggregatedService.LocalizationService.GetString(
                    "control_multi_pick_finishing_sale_control_operation");
                // The operation description has %saleNumber% replaced by the sale number. The
                // finish step runs through RetryableOperationService.Process, whose retry
                // behaviour is defined in that service.
                await BaseClassAggregatedService.RetryableOperationService.Process(
                    async () =>
                    {
                        await FinishControl(sale.Id, sale.CarrierId,
                            sale.CarrierRequireServiceTypeChange, product.ProductId, finishedSaleModel);
                    }, finishControlOperationDescription.Replace("%saleNumber%", finishedSaleModel.SaleNumber));
            }
            catch (Exception e)
            {
                // After notifying and logging, the exception is rethrown, so the outer catch in
                // ConfirmProductInMultiPickGroup records the attempt as failed.
                BaseClassAggregatedService.NotificationService.Notify(
                    BaseClassAggregatedService.LocalizationService.GetString("global_unknown_error"));
                BaseClassAggregatedService.LoggerService
                    .CreateEvent(
                        $"Error while confirming product amount in control. SaleId: {matchedSale.SaleId}. ProductId: {matchedSale.ProductId}")
                    .AddException(e)
                    .LogError();
                throw;
            }
        }

        /// <summary>
        /// Builds one message: a missing control zone takes priority; otherwise three known
        /// business error codes map to specific texts and any other code to the generic error. The
        /// message is shown, the alarm plays, and the form is unlocked with it.
        /// </summary>
        private async Task HandleProductConfirmationError(HttpResult<ConfirmProductInMultiPickResponse> result)
        {
            string message;

            if (!_persistentLoginSettings.ControlZoneId.HasValue)
            {
                message = BaseClassAggregatedService.LocalizationService.GetString(
                    "control_multi_pick_control_zone_not_specified");
            }
            else
            {
                message = result.ErrorCode switch
                {
                    BusinessLogicErrorCode.MultiPickControlZoneDoesntContainEnoughFreeCellsToLocateTheSaleProduct =>
                        BaseClassAggregatedService.LocalizationService.GetString(
                            "control_multi_pick_no_free_control_locations"),
                    BusinessLogicErrorCode.DispatchPackageDoesntContainEnoughAmountOfProductsToDecrease =>
                        BaseClassAggregatedService.LocalizationService.GetString(
                            "control_in_selected_dispatch_package_there_is_not_enough_amount_of_product_to_be_decreased"),
                    BusinessLogicErrorCode.MultiPickTryingToControlMoreThanPicked =>
                        BaseClassAggregatedService.LocalizationService.GetString(
                            "control_cannot_confirm_more_than_picked"),
                    _ => BaseClassAggregatedService.LocalizationService.GetString("global_unknown_error")
                };
            }

            BaseClassAggregatedService.NotificationService.Notify(message);

            BaseClassAggregatedService.AudioService
                .PlayDangerAlarmShort();

            await UnlockForm(
                new MultiPickSalesControlProductConfirmed(false, null, Amount, null, message)
            );
        }

        /// <summary>
        /// Returns false and notifies the operator when the login settings have no control zone.
        /// </summary>
        private bool ValidateControlZoneId()
        {
            if (!_persistentLoginSettings.ControlZoneId.HasValue)
            {
                BaseClassAggregatedService.NotificationService.Notify(
                    BaseClassAggregatedService.LocalizationService.GetString(
                        "control_multi_pick_control_zone_not_specified")
                );
                return false;
            }

            return true;
        }

        /// <summary>
        /// The stat is looked up before the refresh so its ids are known. After the refresh and
        /// parent update, the product is announced as confirmed and the operator is shown where to
        /// put it: the barcode of the location for cancelled sales, which may be null.
        /// </summary>
        private async Task ActionsAfterCancelledSaleScanned(
            MultiPickControlSaleProductMatchedModel confirmProductMatchedSale,
            string locationBarcode)
        {
            var saleProduct = ParentViewModel.DataModel.SaleProductsStats.First(p =>
                p.ProductId == confirmProductMatchedSale.ProductId && p.SaleId == confirmProductMatchedSale.SaleId);

            await ParentViewModel.RefreshStatsAndSaleList();
            ParentViewModel.UpdateMultiPickSalesDataAndCheckIfControlCanBeFinished(saleProduct.SaleId,
                saleProduct.ProductId);

            BaseClassAggregatedService.Messenger.Publish(
                new ControlMultiPickMainViewModel.ProductConfirmedNotificationModel(saleProduct.SaleId, this));

            _multiPickControlNotificationService.NotifyProductFromCancelledSaleScanned(saleProduct,
                Amount, locationBarcode);

            BaseClassAggregatedService.AudioService.PlayDangerAlarmShort();
        }

        /// <summary>
        /// No server call is made; only a notice with the stat and the amount is shown.
        /// </summary>
        private void HandleNotFullyPickedSaleProduct(MultiPickControlSaleProductMatchedModel matchedSale)
        {
            var product = ParentViewModel.DataModel.SaleProductsStats.First(p =>
                p.ProductId == matchedSale.ProductId && p.SaleId == matchedSale.SaleId);
            _multiPickControlNotificationService.NotifyProductFromNotFullyPickedSaleScanned(product,
                Amount);
        }

        /// <summary>
        /// Only disables product input; UnlockForm re-enables it.
        /// </summary>
        public void LockForm()
        {
            ProductControlDisabled = true;
        }

        /// <summary>
        /// Runs on the UI thread because it changes bound properties. InitModel resets the text,
        /// keyboard value and amount, input is re-enabled, and the attempt is stored with the
        /// current time, its success flag, sale number, message, and a correct or warning colour.
        /// </summary>
        public async Task UnlockForm(MultiPickSalesControlProductConfirmed e)
        {
            await Mvx.IoCProvider.Resolve<IMainThreadSafeDispatcher>().RunOnUIThreadAsync
            (
                () =>
                {
                    InitModel();
                    ProductControlDisabled = false;
                    PreviousScannedProduct =
                        new PreviousScannedProductModel(e.ProductDisplayName, e.Amount,
                            BaseClassAggregatedService.TimeService.GetCurrentDateTime())
                        {
                            Success = e.Success, SaleNumber = e.Sale?.SaleNumber, Message = e.Message,
                            MessageColor = e.Success
                                ? BaseClassAggregatedService.ColorService.GetColorByResourceId(
                                    BaseClassAggregatedService.ColorService.ControlQuantityTextColorCorrect)
                                : BaseClassAggregatedService.ColorService.GetColorByResourceId(
                                    BaseClassAggregatedService.ColorService.ControlQuantityTextColorLess)
                        };
                    // This class only sets the flag to true, after each recorded attempt.
                    MultiPickProductScanned = true;

                    return Task.CompletedTask;
                }
            );
        }

        #region Properties
        public bool ProductFormIsLocked
        {
            get => _productFormIsLocked;
            set => SetProperty(ref _productFormIsLocked, value);
        }

        public string ProductText
        {
            get => _productText;
            set => SetProperty(ref _productText, value);
        }

        public bool IsFormValid
        {
            get => _isFormValid;
            set => SetProperty(ref _isFormValid, value);
        }

        public string WrongProductCode
        {
            get => _wrongProductCode;
            set => SetProperty(ref _wrongProductCode, value);
        }

        public Guid OwnerId
        {
            get => _ownerId;
            set => SetProperty(ref _ownerId, value);
        }

        /// <summary>
        /// Quantity sent with the confirmation. Tablets default to 1, and phones are prefilled from
        /// the scanned product.
        /// </summary>
        public int Amount
        {
            get => _amount;
            set => SetProperty(ref _amount, value);
        }

        /// <summary>
        /// Quantity typed on the keyboard; OnPropertyChanged turns it into Amount.
        /// </summary>
        public int KeyboardValue
        {
            get => _keyboardValue;
            set => SetProperty(ref _keyboardValue, value);
        }

        public PreviousScannedProductModel PreviousScannedProduct
        {
            get => _previousScannedProduct;
            set => SetProperty(ref _previousScannedProduct, value);
        }

        public bool MultiPickProductScanned
        {
            get => _productScanned;
            set => SetProperty(ref _productScanned, value);
        }

        public MvxObservableCollection<ProductAutocompleteItemModel> ProductsCache
        {
            get => _productsCache;
            set => SetProperty(ref _productsCache, value);
        }

        /// <summary>
        /// Disables product input between LockForm and UnlockForm.
        /// </summary>
        public bool ProductControlDisabled
        {
            get => _productControlDisabled;
            set => SetProperty(ref _productControlDisabled, value);
        }

        public bool ConfirmButtonVisible
        {
            get => _confirmButtonVisible;
            set => SetProperty(ref _confirmButtonVisible, value);
        }

        public bool PackagesControlVisible
        {
            get => _packagesControlVisible;
            set => SetProperty(ref _packagesControlVisible, value);
        }

        public DispatchPackagesControlViewModel.DispatchPackageMetadata PackageMetadata
        {
            get => _packageMetadata;
            set => SetProperty(ref _packageMetadata, value);
        }

        /// <summary>
        /// Set through this setter from outside the shown methods; read during confirmation.
        /// </summary>
        public DispatchPackagesControlViewModel.DispatchPackageModel PackageModel
        {
            get => _packageModel;
            set => SetProperty(ref _packageModel, value);
        }

        public IMvxCommand Confirm
        {
            get
            {
                // Each get wraps ConfirmProductAmount in a new MvxAsyncCommand.
                _confirm = new MvxAsyncCommand(ConfirmProductAmount);
                return _confirm;
            }
        }

        #endregion
    }
