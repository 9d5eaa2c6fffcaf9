/*
 * Runs the product entry form of a single-sale control screen. It watches the parent's data model
 * for the scanned product, the sale product statistics and the containers. It turns a scanned
 * product and an entered amount into a confirm request to the mobile API, and reports each outcome
 * as the last scanned product, with a colour and a sound. InitializeView must call InitModel
 * before InitDispatchPackage, because the package metadata is only built once InitModel has set
 * PackagesControlVisible. On tablets a new ProductToConfirm is confirmed at once; on phones the
 * watcher only prefills the amount and leaves confirmation to ConfirmProductAmount, which the
 * Confirm command wraps. After a successful confirmation, and after each rejection decided on the
 * client, InitModel resets the form for the next scan.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using EasyStorage.Common.Infrastructure.Api;
using EasyStorage.Common.Infrastructure.HttpClient;
using EasyStorage.Common.Modules.Sale.Sale;
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;
using EasyStorage.Mobile.Core.Infrastructure.Command;
using EasyStorage.Mobile.Core.Infrastructure.Dialogs.DialogService;
using EasyStorage.Mobile.Core.Infrastructure.Enums;
using EasyStorage.Mobile.Core.Models.Notifications.Control;
using EasyStorage.Mobile.Core.Models.Product;
using EasyStorage.Mobile.Core.Models.Storage;
using EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.Controls.DispatchPackagesControlView;
using EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.Models;
using EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.Services;
using EasyStorage.Web.Client.Api.Mobile.Modules.Control.Control.ControlView;
using MvvmCross.Commands;
using MvvmCross.ViewModels;

namespace EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.ViewModels.SingleSale.TabsView;

public class ControlSingleSaleProductFormViewModel
    : ChildBaseViewModel<ControlSingleSaleMainViewModel>
{
    /// <summary>
    /// Static, so every instance of this view model shares one monitor. It only guards the
    /// check-and-set of ProductFormIsLocked; the awaited work runs outside it, because C# does not
    /// allow await inside a lock block.
    /// </summary>
    private static readonly object ProductFormLock = new();

    /// <summary>
    /// Services
    /// </summary>

    private readonly ISingleSaleControlNotificationService
        _singleSaleControlNotificationService;

    /// <summary>
    /// Turns SaleProductsStats into the product autocomplete list whenever the stats change.
    /// </summary>
    private readonly ControlProductsCacheBuilderService
        _controlProductsCacheBuilderService;

    /// <summary>
    /// Fields 
    /// </summary>

    private bool _productFormIsLocked;
    private string _productText;
    private DeviceTypeEnum _deviceType;
    /// <summary>
    /// The QuantityPicked from the sale stats for the product being confirmed. It is refreshed on
    /// each new ProductToConfirm and zeroed by InitModel. On a phone it prefills Amount, it decides
    /// whether the mismatch dialog appears, and it is sent with container confirmations.
    /// </summary>
    private int _pickedProductAmountValueFromServer;
    private bool _isFormValid;
    private Guid _ownerId;
    private int _amount;
    private int _keyboardValue;
    private MvxObservableCollection<ProductAutocompleteItemModel> _productsCache;
    private bool _confirmButtonVisible;
    private StorageAutocompleteItemModel _storage;
    private MvxObservableCollection<StorageAutocompleteItemModel> _storagesCache;
    private PreviousScannedProductModel _previousScannedProduct;
    private bool _productScanned;
    private string _wrongProductCode;
    private bool _packagesControlVisible;
    private DispatchPackagesControlViewModel.DispatchPackageMetadata _packageMetadata;
    private DispatchPackagesControlViewModel.DispatchPackageModel _packageModel;

    /// <summary>
    /// Commands
    /// </summary>

    private IMvxAsyncCommand _confirm;

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="baseClassAggregatedService"></param>
    public ControlSingleSaleProductFormViewModel(
        IBaseClassAggregatedService baseClassAggregatedService,
        ISingleSaleControlNotificationService singleSaleControlNotificationService,
        ControlProductsCacheBuilderService controlProductsCacheBuilderService
    )
        : base(baseClassAggregatedService)
    {
        _singleSaleControlNotificationService = singleSaleControlNotificationService;
        _controlProductsCacheBuilderService = controlProductsCacheBuilderService;
    }

    /// <summary>
    /// Functions 
    /// </summary>
    public override Task InitializeView()
    {
        // Order matters: InitModel sets PackagesControlVisible, which InitDispatchPackage reads.
        InitModel();
        InitDispatchPackage();

        return Task.CompletedTask;
    }

    public override void SetupPropertyWatchers()
    {
        WatchContainers();
        WatchSaleProductStats();
        WatchAutomaticallySubmitForm();
        WatchProductToConfirm();
    }

    /// <summary>
    /// Dispatches on the name of the changed property. Each branch derives other state from that
    /// one property.
    /// </summary>
    protected override void OnPropertyChanged(Object sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(KeyboardValue))
        {
            // The on-screen keyboard value becomes the amount used by the next confirmation.
            Amount = KeyboardValue;
        }
        else if (e.PropertyName == nameof(Storage))
        {
            // Storage is only a transient selection. A picked container is copied to the parent's
            // SelectedContainerId and then cleared; the second change notification, for null,
            // passes this check and does nothing.
            if (Storage != null)
            {
                ParentViewModel.DataModel.SelectedContainerId = Storage.Id;
                Storage = null;
            }
        }
        else if (e.PropertyName == nameof(WrongProductCode))
        {
            if (!String.IsNullOrEmpty(WrongProductCode))
            {
                // A non-empty wrong code is recorded as a failed scan, with the raw barcode shown
                // instead of a product name.
                SetLastScannedProduct(
                    false,
                    BaseClassAggregatedService.LocalizationService.GetString(
                        "control_confirm_wrong_product_barcode"
                    ),
                    productBarcode: WrongProductCode
                );
            }
        }
    }

    private void InitDispatchPackage()
    {
        //Only init if TrackDispatchPackageContents is true (=PackagesControlVisible)
        if (PackagesControlVisible)
        {
            // Built only when the tenant's control profile tracks dispatch package contents.
            // Otherwise PackageMetadata stays as it was.
            var packageMetadata = new DispatchPackagesControlViewModel.DispatchPackageMetadata
            {
                MultiPickId = ParentViewModel.Sale.MultiPickId
            };
                
            //Set SaleId to null if ParentViewModel.Sale.IsInMultiPickGroup = true
            if (ParentViewModel.Sale.IsInMultiPickGroup)
            {
                // A sale in a multi-pick group is addressed only through MultiPickId, so no single
                // sale id is attached.
                packageMetadata.SaleId = null;
            }
            else
            {
                packageMetadata.SaleId = ParentViewModel.Sale.Id;
            }
                
            //Publish the package metadata to UI
            PackageMetadata = packageMetadata;
        }
    }

    private void WatchAutomaticallySubmitForm()
    {
        WatchProperty(
            ParentViewModel,
            nameof(ParentViewModel.AutomaticallySubmitForm),
            () =>
            {
                // Toggling automatic submission also resets Amount, because the starting amount
                // differs between modes: 1 when auto-submitting, 0 on a phone otherwise.
                FormValidatorAutomaticFormSubmission = ParentViewModel.AutomaticallySubmitForm;
                SetInitialAmountInControl();
            }
        );
    }

    private void WatchProductToConfirm()
    {
        WatchProperty(
            ParentViewModel.DataModel,
            nameof(ParentViewModel.DataModel.ProductToConfirm),
            async () =>
            {
                // Computed before the null check, so clearing ProductToConfirm also marks the form
                // invalid.
                IsFormValid = ParentViewModel.DataModel.ProductToConfirm != null && Amount >= 0;

                if (ParentViewModel.DataModel.ProductToConfirm == null)
                {
                    return;
                }

                if (ParentViewModel.DataModel.ProductToConfirm != null)
                {
                    // Only one run of this handler proceeds at a time. A product that arrives
                    // while another is being processed is dropped here, and IsFormValid has
                    // already been updated for it.
                    lock (ProductFormLock)
                    {
                        if (ProductFormIsLocked)
                        {
                            return;
                        }

                        ProductFormIsLocked = true;
                    }
                }

                try
                {
                    //Reset value
                    _pickedProductAmountValueFromServer =
                        ParentViewModel.DataModel.SaleProductsStats?.FirstOrDefault(ps => ps.ProductId == ParentViewModel.DataModel.ProductToConfirm.Id)?.QuantityPicked ?? 0;
                        
                    //Process
                    if (_deviceType == DeviceTypeEnum.Tablet)
                    {
                        // A tablet with no keyboard entry takes the product's own Quantity as the
                        // amount. An entered keyboard value is kept, since KeyboardValue was
                        // already copied into Amount.
                        if (KeyboardValue == 0)
                        {
                            Amount = ParentViewModel.DataModel.ProductToConfirm.Quantity;
                        }

                        await ConfirmProductAmount();
                    }
                    else
                    {
                        if (!ParentViewModel.AutomaticallySubmitForm)
                        {
                            // In manual phone mode the form starts from the server's picked
                            // quantity, so an unchanged confirm skips the mismatch dialog. In
                            // auto-submit mode Amount keeps its initial value of 1.
                            Amount = _pickedProductAmountValueFromServer;    
                        }
                    }
                }
                catch
                {
                    // Any exception from the lookup or the confirmation shows up as a failed scan
                    // with a generic error, instead of escaping the async handler.
                    SetLastScannedProduct(
                        false,
                        BaseClassAggregatedService.LocalizationService.GetString(
                            "global_unknown_error"
                        )
                    );
                }
                finally
                {
                    lock (ProductFormLock)
                    {
                        // Released in finally, so a failed confirmation does not block later
                        // scans.
                        ProductFormIsLocked = false;
                    }
                }
            }
        );
    }

    private void WatchSaleProductStats()
    {
        WatchProperty(
            ParentViewModel.DataModel,
            nameof(ParentViewModel.DataModel.SaleProductsStats),
            () =>
            {
                // Replaces the whole collection rather than changing it, so bindings receive one
                // property change for the new list.
                ProductsCache = new MvxObservableCollection<ProductAutocompleteItemModel>(
                    _controlProductsCacheBuilderService
                        .BuildFromStats(ParentViewModel.DataModel.SaleProductsStats)
                );
            }
        );
    }

    private void WatchContainers()
    {
        WatchProperty(
            ParentViewModel.DataModel,
            nameof(ParentViewModel.DataModel.Containers),
            () =>
            {
                // Only Barcode and Id are carried into the autocomplete entries. A picked entry
                // reaches the parent through the Storage branch of OnPropertyChanged.
                StoragesCache = new MvxObservableCollection<StorageAutocompleteItemModel>(
                    ParentViewModel.DataModel.Containers.Select(c => new StorageAutocompleteItemModel
                    {
                        Barcode = c.Barcode,
                        Id = c.Id
                    }).ToList()
                );
            }
        );
    }

    /// <summary>
    /// Resets the form for the next scan. PackageModel, PackageMetadata, PreviousScannedProduct and
    /// the caches are left as they are, and ProductToConfirm is not cleared here.
    /// </summary>
    public void InitModel()
    {
        _deviceType = BaseClassAggregatedService.DeviceTypeService.DeviceType;

        _pickedProductAmountValueFromServer = 0;
        // The manual confirm button appears only on phones and only while the sale is not
        // verified.
        ConfirmButtonVisible = !ParentViewModel.Sale.IsSaleVerified && _deviceType == DeviceTypeEnum.Phone;
        ProductText = String.Empty;
        OwnerId = ParentViewModel.Sale.OwnerId;
        KeyboardValue = 0;
        // Looks up the tenant control profile whose Id matches the sale's ControlProfileId. If
        // there is no match, package tracking stays off.
        PackagesControlVisible = BaseClassAggregatedService.GlobalStateService.ServerSideTenantSettings.ControlSettings.ControlProfiles
            .FirstOrDefault(x => x.Id == ParentViewModel.Sale.ControlProfileId)?.TrackDispatchPackageContents ?? false;

        //Set initial value
        SetInitialAmountInControl();
    }

    private void SetInitialAmountInControl()
    {
        // In tablet or auto-submit mode Amount is added to the already controlled quantity, so 1
        // counts one more unit. In manual phone mode Amount is a total, so it starts at 0.
        Amount = _deviceType == DeviceTypeEnum.Tablet || ParentViewModel.AutomaticallySubmitForm ? 1 : 0;
    }

    /// <summary>
    /// Called by the Confirm command and, on tablets, by the ProductToConfirm watcher.
    /// </summary>
    public async Task ConfirmProductAmount()
    {
        //Ask only if picked amount value is different from confirmed one and AutomaticallySubmitForm = false
        if (_deviceType == DeviceTypeEnum.Phone && Amount != _pickedProductAmountValueFromServer &&
            !ParentViewModel.AutomaticallySubmitForm)
        {
            using (
                IDialogModel dialog = await BaseClassAggregatedService.DialogService.CreateDialogWithTextYesNo(
                    "ControlSingleSaleConfirmDifferentProductAmountDialog",
                    BaseClassAggregatedService.LocalizationService.GetString(
                        "control_confirm_different_product_amount_question"
                    ),
                    async _ =>
                    {
                        await SendConfirmProductAmountRequest();
                    },
                    _ =>
                    {
                        BaseClassAggregatedService.NotificationService.Notify(
                            BaseClassAggregatedService.LocalizationService.GetString(
                                "global_operation_canceled"
                            )
                        );

                        return Task.CompletedTask;
                    }
                )
            )
            {
                // The outer await yields the task produced by showing the dialog, and the inner
                // await waits for it, so the dialog is disposed only after that task completes.
                await (await dialog.Show());
            }
        }
        else
        {
            // This path also covers amounts equal to the picked quantity.
            await SendConfirmProductAmountRequest();
        }
    }

    private Boolean IsTabletOrAutomaticallySubmitForm()
    {
        return _deviceType == DeviceTypeEnum.Tablet || ParentViewModel.AutomaticallySubmitForm;
    }

    private async Task SendConfirmProductAmountRequest()
    {
        // Stats for the product being confirmed, taken before any server call. The branches below
        // rely on its QuantityControlled and QuantityOrdered.
        SaleProductStatViewModel selectedProductWithStats =
            ParentViewModel.DataModel.SaleProductsStats?.FirstOrDefault(
                ps => ps.ProductId == ParentViewModel.DataModel.ProductToConfirm.Id
            );

        //Product not from sales
        if (selectedProductWithStats == null)
        {
            // No server request is made for a product that has no stats entry. The scan is
            // reported and the form reset.
            _singleSaleControlNotificationService.NotifyNotMatchedProduct(
                new NotMatchedProductNotificationModel
                {
                    ProductCode = ParentViewModel.DataModel.ProductToConfirm.Code,
                    ProductBarcode = ParentViewModel.DataModel.ProductToConfirm.Barcode,
                    Amount = Amount
                }
            );

            SetLastScannedProduct(
                false,
                BaseClassAggregatedService.LocalizationService.GetString(
                    "control_pick_scanned_product_is_not_from_sales"
                )
            );

            InitModel();

            return;
        }

        //Calculate amount
        int amountControlled = Amount;
        bool result;
        bool saleWasCancelled;
        decimal? dispatchPackageTotalWeight;
        // amountControlled is the new controlled total; amountFinalToBeControlled is the change to
        // it. Both start from Amount and are adjusted by mode below.
        int amountFinalToBeControlled = Amount;

        if (IsTabletOrAutomaticallySubmitForm())
        {
            // Tablet or auto mode treats Amount as an increment. Example: Amount 1, already
            // controlled 3, gives a total of 4 and a change of 1.
            amountControlled = amountControlled + selectedProductWithStats.QuantityControlled;
        }
        else
        {
            // Manual phone mode treats Amount as the total. Example: Amount 5, already controlled
            // 3, gives a change of 2; Amount 1 gives a change of -2.
            amountFinalToBeControlled = amountFinalToBeControlled - selectedProductWithStats.QuantityControlled;
        }

        // The total never goes below zero.
        amountControlled = amountControlled < 0 ? 0 : amountControlled;
        // The change is floored at minus the controlled quantity. With 3 already controlled it
        // cannot fall below -3, so the total cannot drop under zero.
        amountFinalToBeControlled =
            Math.Max(amountFinalToBeControlled, (selectedProductWithStats?.QuantityControlled ?? 0) * -1);

        // A selected container sends the container request; otherwise the product request is sent.
        // Each path is gated by its own tenant setting.
        if (ParentViewModel.DataModel.SelectedContainerId != null)
        {
            if (BaseClassAggregatedService.GlobalStateService.ServerSideTenantSettings.MobileSettings
                .ControlSettings.AllowToControlByContainer)
            {
                IHttpClientService client = BaseClassAggregatedService.HttpApiClientFactory
                    .GetMobileApiAuthorizedClient();

                // Unlike the product request, this one also carries the picked quantity from the
                // server.
                HttpResult<ConfirmProductAmountOnContainerResponse> confirmResponse = await client.Execute(
                    new ConfirmProductAmountOnContainerRequest(
                        ParentViewModel.DataModel.ProductToConfirm.Id,
                        ParentViewModel.Sale.Id,
                        ParentViewModel.DataModel.SelectedContainerId.Value,
                        _pickedProductAmountValueFromServer,
                        amountControlled,
                        amountFinalToBeControlled,
                        BaseClassAggregatedService.PersistentSettingsService.GetLoginSettings().ControlZoneId,
                        PackageModel?.DispatchPackageId
                    )
                );

                // Success here needs both the HTTP result and the response body to report success.
                result = confirmResponse.Success && confirmResponse.ResponseData.Success;
                saleWasCancelled = confirmResponse.ResponseData?.SaleWasCancelled ?? false;
                dispatchPackageTotalWeight = confirmResponse.ResponseData?.DispatchPackageTotalWeight;

                // A failure does not reset the form, so the entered values remain for another
                // attempt.
                if (!result)
                {
                    BaseClassAggregatedService.ApiErrorProcessingService.ProcessErrorResponse(
                        confirmResponse.ErrorCode
                    );

                    BaseClassAggregatedService.AudioService.PlayDangerAlarmShort();
                }
            }
            else
            {
                SetLastScannedProduct(
                    false,
                    BaseClassAggregatedService.LocalizationService.GetString(
                        "control_confirm_product_control_by_container_is_not_allowed"
                    )
                );

                // Unlike a server failure, this rejection resets the form as well as showing the
                // message.
                InitModel();
                BaseClassAggregatedService.NotificationService.Notify(
                    BaseClassAggregatedService.LocalizationService.GetString(
                        "control_confirm_product_control_by_container_is_not_allowed"
                    )
                );

                return;
            }
        }
        else if (BaseClassAggregatedService.GlobalStateService.ServerSideTenantSettings.MobileSettings
                 .ControlSettings.AllowToControlByProduct)
        {
            IHttpClientService client = BaseClassAggregatedService.HttpApiClientFactory
                .GetMobileApiAuthorizedClient();

            HttpResult<ConfirmProductAmountResponse> confirmResponse = await client.Execute(
                new ConfirmProductAmountRequest(
                    ParentViewModel.Sale.Id,
                    ParentViewModel.DataModel.ProductToConfirm.Id,
                    amountControlled,
                    amountFinalToBeControlled,
                    BaseClassAggregatedService.PersistentSettingsService.GetLoginSettings().ControlZoneId,
                    PackageModel?.DispatchPackageId
                )
            );

            // Only the response body's flag counts here. A missing body is treated as failure.
            result = confirmResponse.ResponseData?.Success ?? false;
            saleWasCancelled = confirmResponse.ResponseData?.SaleWasCancelled ?? false;
            dispatchPackageTotalWeight = confirmResponse.ResponseData?.DispatchPackageTotalWeight;

            if (!result)
            {
                BaseClassAggregatedService.ApiErrorProcessingService.ProcessErrorResponse(
                    confirmResponse.ErrorCode
                );

                BaseClassAggregatedService.AudioService.PlayDangerAlarmShort();
            }
        }
        else
        {
            SetLastScannedProduct(
                false,
                BaseClassAggregatedService.LocalizationService.GetString(
                    "control_confirm_product_control_by_product_is_not_allowed"
                )
            );

            InitModel();
            BaseClassAggregatedService.NotificationService.Notify(
                BaseClassAggregatedService.LocalizationService.GetString(
                    "control_confirm_product_control_by_product_is_not_allowed"
                )
            );

            return;
        }

        // Checked whether or not the confirmation succeeded. The local sale is marked cancelled so
        // the rest of the screen sees the new state.
        if (saleWasCancelled)
        {
            //Set IsCancelled flag
            ParentViewModel.Sale.SaleStateId = SaleState.Cancelled;

            //SendNotification
            _singleSaleControlNotificationService.NotifyProductFromCancelledSaleScanned(ParentViewModel.DataModel.ProductToConfirm, Amount);

            BaseClassAggregatedService.AudioService.PlayDangerAlarmShort();
        }

        if (result)
        {
            // Stats are updated with the new total before the result is classified and shown.
            await ParentViewModel.UpdateProductsStatsAfterProductConfirmation(
                ParentViewModel.DataModel.ProductToConfirm.Id,
                amountControlled
            );

            BaseClassAggregatedService.NotificationService.Notify(
                BaseClassAggregatedService.LocalizationService.GetString(
                    "control_confirm_product_operation_finished"
                )
            );

            //Product not from sale
            if (selectedProductWithStats == null ||
                selectedProductWithStats.IsNotFromSale)
            {
                SetLastScannedProduct(
                    false,
                    BaseClassAggregatedService.LocalizationService.GetString(
                        "control_confirm_product_not_from_sale"
                    )
                );
            }
            //Product controlled amount > ordered
            else if ((IsTabletOrAutomaticallySubmitForm()
                    ? amountControlled
                    : selectedProductWithStats.QuantityControlled) >
                selectedProductWithStats.QuantityOrdered)
            {
                SetLastScannedProduct(
                    false,
                    BaseClassAggregatedService.LocalizationService.GetString(
                        "control_confirm_product_quantity_is_greater_than_ordered"
                    )
                );
            }
            else
            {
                SetLastScannedProduct(
                    true,
                    BaseClassAggregatedService.LocalizationService.GetString(
                        "control_confirm_product_operation_finished"
                    )
                );
            }

            await ParentViewModel.RefreshDataAfterProductConfirmation();

            // The package weight is updated only when a package is chosen and the server returned
            // a weight.
            if (PackageModel != null && dispatchPackageTotalWeight != null)
            {
                PackageModel.TotalWeight = dispatchPackageTotalWeight.Value;
            }

            // Runs only on success; the failure and cancelled paths above keep the form.
            InitModel();
        }
    }

    private void SetLastScannedProduct(bool success, string message, string productBarcode = null)
    {
        // Shows the given barcode when there is one, otherwise the product's DisplayName, and
        // records the current Amount and time.
        PreviousScannedProduct = new PreviousScannedProductModel(
            productBarcode ?? ParentViewModel.DataModel.ProductToConfirm?.DisplayName,
            Amount,
            BaseClassAggregatedService.TimeService.GetCurrentDateTime()
        )
        {
            Success = success,
            Message = message,
            MessageColor = success
                ? BaseClassAggregatedService.ColorService.GetColorByResourceId(
                    BaseClassAggregatedService.ColorService.ControlQuantityTextColorCorrect
                )
                : BaseClassAggregatedService.ColorService.GetColorByResourceId(
                    BaseClassAggregatedService.ColorService.ControlQuantityTextColorLess
                )
        };

        // Set on every result, whether success or failure.
        ProductScanned = true;

        if (success)
        {
            BaseClassAggregatedService.AudioService.PlaySuccessAlarmShort();
        }
        else
        {
            BaseClassAggregatedService.AudioService.PlayDangerAlarmShort();
        }
    }

    /// <summary>
    /// Properties
    /// </summary>
    public bool ProductFormIsLocked
    {
        // Set and cleared under ProductFormLock by the ProductToConfirm watcher.
        get { return _productFormIsLocked; }
        set { SetProperty(ref _productFormIsLocked, value); }
    }

    public string ProductText
    {
        get { return _productText; } set { SetProperty(ref _productText, value); }
    }

    public bool IsFormValid
    {
        get { return _isFormValid; }
        set { SetProperty(ref _isFormValid, value); }
    }

    public Guid OwnerId
    {
        get { return _ownerId; } set { SetProperty(ref _ownerId, value); }
    }

    /// <summary>
    /// Either an increment or a total, depending on device type and AutomaticallySubmitForm; see
    /// SendConfirmProductAmountRequest.
    /// </summary>
    public int Amount { get { return _amount; } set { SetProperty(ref _amount, value); } }

    public int KeyboardValue
    {
        get { return _keyboardValue; } set { SetProperty(ref _keyboardValue, value); }
    }

    public MvxObservableCollection<ProductAutocompleteItemModel> ProductsCache
    {
        get { return _productsCache; } set { SetProperty(ref _productsCache, value); }
    }

    public Boolean ConfirmButtonVisible
    {
        get { return _confirmButtonVisible; }
        set { SetProperty(ref _confirmButtonVisible, value); }
    }

    public StorageAutocompleteItemModel Storage
    {
        // Cleared back to null straight after a container is chosen; see OnPropertyChanged.
        get { return _storage; } set { SetProperty(ref _storage, value); }
    }

    public MvxObservableCollection<StorageAutocompleteItemModel> StoragesCache
    {
        get { return _storagesCache; }
        set { SetProperty(ref _storagesCache, value); }
    }

    public PreviousScannedProductModel PreviousScannedProduct
    {
        get { return _previousScannedProduct; }
        set { SetProperty(ref _previousScannedProduct, value); }
    }

    public Boolean ProductScanned
    {
        get { return _productScanned; }
        set { SetProperty(ref _productScanned, value); }
    }

    public String WrongProductCode
    {
        // Setting a non-empty value records a failed scan for that barcode.
        get { return _wrongProductCode; }
        set { SetProperty(ref _wrongProductCode, value); }
    }

    public Boolean PackagesControlVisible
    {
        get { return _packagesControlVisible; }
        set { SetProperty(ref _packagesControlVisible, value); }
    }

    public DispatchPackagesControlViewModel.DispatchPackageMetadata PackageMetadata
    {
        get { return _packageMetadata; }
        set { SetProperty(ref _packageMetadata, value); }
    }

    public DispatchPackagesControlViewModel.DispatchPackageModel PackageModel
    {
        // Its DispatchPackageId is sent with every confirmation, and its TotalWeight is
        // overwritten from the server response after a success.
        get { return _packageModel; }
        set { SetProperty(ref _packageModel, value); }
    }

    public IMvxAsyncCommand Confirm
    {
        get
        {
            // Each read of the property builds a new command that wraps ConfirmProductAmount.
            _confirm =
                new NonParallelCommandAsync(
                    ConfirmProductAmount
                );

            return _confirm;
        }
    }
}
