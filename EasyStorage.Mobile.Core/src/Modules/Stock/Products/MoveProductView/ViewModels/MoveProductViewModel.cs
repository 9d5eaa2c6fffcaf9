/*
 * Moves a quantity of one product from a source storage to a destination storage through the
 * mobile API. On initialization two tenant settings are read: one decides whether Amount is filled
 * from the server's stock figure, and the other decides whether the form submits itself. A
 * property watcher keeps FormValidatorAutomaticFormSubmission and the default Amount in line with
 * that second setting. MoveHandler sends the request only when the product, both storages and a
 * positive amount are set. A pending flag makes overlapping calls return early. After the call it
 * gives audio feedback and either resets the view or shows the error.
 */
using EasyStorage.Common.Infrastructure.Exceptions;
using EasyStorage.Common.Infrastructure.HttpClient;
using EasyStorage.Web.Client.Api.Mobile;
using EasyStorage.Web.Client.Api.Mobile.Modules.Stock.Product.MoveProductView;
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;
using EasyStorage.Mobile.Core.Infrastructure.Command;
using EasyStorage.Mobile.Core.Models.Product;
using EasyStorage.Mobile.Core.Models.Storage;
using EasyStorage.Mobile.Core.Modules.Purchase.Delivery.DeliveryProcessView.Formatters;
using EasyStorage.Common.Infrastructure;
using EasyStorage.Common.Infrastructure.Api;
using MvvmCross.Commands;
using System.Windows.Input;

namespace EasyStorage.Mobile.Core.Modules.Stock.Products.MoveProductView.ViewModels;

public class MoveProductViewModel : BaseViewModel
{
    public MoveProductViewModel(IBaseClassAggregatedService baseClassAggregatedService) : base(baseClassAggregatedService)
    {
        // Built once and used only by MoveHandler, to word AttributesNotCompatibleForMoving errors
        // from the server's error data.
        _attributeErrorFormatter = new ProductAttributeErrorMessageFormatter(baseClassAggregatedService.LocalizationService);
    }

    /// <summary>
    /// Settings are reread on every call, whatever isAlreadyInitialized says.
    /// </summary>
    public override Task InitializeViewObsoleteInFuture(bool isAlreadyInitialized)
    {
        AutoCompleteProductAmountOnMobileMoveProduct =
            BaseClassAggregatedService.GlobalStateService.ServerSideTenantSettings.MobileSettings.ProductSettings
                .AutoCompleteProductAmountOnMobileMoveProduct;
        AutomaticallySubmitForm = BaseClassAggregatedService.GlobalStateService.ServerSideTenantSettings
            .MobileSettings.ProductSettings.ConfirmProductMovementAutomaticallyInMoveProductFormOnMobile;
        // Set directly from the freshly read setting; after the next line the watcher keeps the
        // two values equal on later changes.
        FormValidatorAutomaticFormSubmission = AutomaticallySubmitForm;
        WatchAutomaticallySubmitForm();
        return Task.CompletedTask;
    }

    private void WatchAutomaticallySubmitForm()
    {
        WatchProperty(nameof(AutomaticallySubmitForm), () =>
        {
            FormValidatorAutomaticFormSubmission = AutomaticallySubmitForm;
            // Turning auto-submit on gives Amount a default of 1, so the form is complete without
            // typing an amount. Turning it off clears Amount so the user must enter one.
            if (AutomaticallySubmitForm)
            {
                Amount = 1;
            }
            else
            {
                Amount = null;
            }
        }, false);
    }

    /// <summary>
    /// With auto-submit on, the current Amount (normally 1) is kept for the next move; otherwise
    /// the field is emptied.
    /// </summary>
    public void InitModel()
    {
        if (!AutomaticallySubmitForm)
        {
            Amount = null;
        }
    }

    public bool AutoCompleteProductAmountOnMobileMoveProduct { get; set; }

    public ProductAutocompleteItemModel Product
    {
        get
        {
            return _product;
        }
        set
        {
            SetProperty(ref _product, value);
        }
    }

    public int? Amount
    {
        get
        {
            return _amount;
        }
        set
        {
            SetProperty(ref _amount, value);
        }
    }

    public StorageFullModel SourceStorage
    {
        get
        {
            return _sourceStorage;
        }
        set
        {
            SetProperty(ref _sourceStorage, value);
        }
    }

    public StorageFullModel DestinationStorage
    {
        get
        {
            return _destinationStorage;
        }
        set
        {
            SetProperty(ref _destinationStorage, value);
        }
    }

    public List<Guid> AllowedSourceProductsIds
    {
        get
        {
            return _allowedSourceProductsIds;
        }
        set
        {
            SetProperty(ref _allowedSourceProductsIds, value);
        }
    }

    public ICommand Cancel
    {
        get
        {
            // A new command instance is created on every read; the field only holds the latest
            // one.
            _cancel = new MvxAsyncCommand(CancelHandler);
            return _cancel;
        }
    }

    public ICommand Move
    {
        get
        {
            // Calls MoveHandler with autoMovement false, so a user-triggered move skips the
            // auto-submit check.
            _move = new MvxCommand(async () => { await MoveHandler(); });
            return _move;
        }
    }

    public async Task CancelHandler()
    {
        BaseClassAggregatedService.KeyboardService.HideKeyboard();
        await Close();
    }

    /// <summary>
    /// Queries the server only when product, source storage and the auto-complete setting are all
    /// present. A failed result leaves Amount as it was. For example, stock 7 on the source storage
    /// sets Amount to 7.
    /// </summary>
    public async Task SetProductAmountIfProductOrSourceStorageChanged()
    {
        if (Product != null && SourceStorage != null && AutoCompleteProductAmountOnMobileMoveProduct)
        {
            HttpResult<GetProductAmountOnStorageResponse> result =
                await BaseClassAggregatedService.HttpApiClientFactory.GetMobileApiAuthorizedClient().Execute(
                    new GetProductAmountOnStorageRequest(Product.Id, SourceStorage.Id),
                    CancellationToken.None);

            if (result.Success)
            {
                Amount = result.ResponseData.Amount;
            }
        }
    }
    
    private readonly ProductAttributeErrorMessageFormatter _attributeErrorFormatter;

    /// <summary>
    /// autoMovement is true for scanner-driven submissions, which are dropped unless
    /// AutomaticallySubmitForm is on. The flag is set before the first await, so a second call made
    /// while the request runs returns at the first check.
    /// </summary>
    public async Task MoveHandler(bool autoMovement = false)
    {
        if (_isMoveRequestPending)
        {
            return;
        }

        if (autoMovement && !AutomaticallySubmitForm)
        {
            return;
        }

        _isMoveRequestPending = true;
        BaseClassAggregatedService.KeyboardService.HideKeyboard();
        // A missing storage or product, a null Amount, or an Amount of 0 or less ends the call
        // silently, with no sound or message.
        if (DestinationStorage != null && Product != null && SourceStorage != null)
        {
            if (Amount.HasValue)
            {
                if (Amount.Value > 0)
                {
                    HttpResult<MoveProductResponse> result =
                        await BaseClassAggregatedService.HttpApiClientFactory.GetMobileApiAuthorizedClient().Execute(
                            new MoveProductRequest(Product.Id, Amount.Value, SourceStorage.Id, DestinationStorage.Id),
                            CancellationToken.None);

                    if (result.Success)
                    {
                        BaseClassAggregatedService.AudioService.PlaySuccessAlarmShort();
                        // InitView lets the owner reset the form after a successful move.
                        InitView?.Invoke();
                        BaseClassAggregatedService.NotificationService.Notify(
                            BaseClassAggregatedService.LocalizationService.GetString("move_product_moved"));
                    }
                    else
                    {
                        BaseClassAggregatedService.AudioService.PlayDangerAlarmShort();
                        // An attribute conflict gets a localized message built from
                        // ErrorDataDictionary, shown with an empty title. Every other error code
                        // goes to the shared move-error handler.
                        if (result.ErrorCode == BusinessLogicErrorCode.AttributesNotCompatibleForMoving)
                        {
                            string errorMessage = _attributeErrorFormatter.FormatAttributeConflictMessage(result.ErrorDataDictionary);
                            BaseClassAggregatedService.NotificationService.NotifyError(string.Empty, errorMessage);
                        }
                        else
                        {
                            BaseClassAggregatedService.ApiErrorProcessingService.ProcessMoveErrorResponse(result.ErrorCode,
                                result.ErrorDataDictionary);
                        }
                    }
                }
            }
        }
        // Cleared on every path that returns normally, so the next move can run.
        _isMoveRequestPending = false;
    }

    /// <summary>
    /// True while a move request is in flight; read by MoveHandler's first check.
    /// </summary>
    private bool _isMoveRequestPending = false;
    private ProductAutocompleteItemModel _product;

    private int? _amount;

    private StorageFullModel _sourceStorage;

    private StorageFullModel _destinationStorage;

    private List<Guid> _allowedSourceProductsIds;

    private ICommand _cancel;

    private ICommand _move;

    /// <summary>
    /// Starts from the tenant setting; changes are handled by the watcher set up in
    /// WatchAutomaticallySubmitForm.
    /// </summary>
    public bool AutomaticallySubmitForm
    {
        get
        {
            return _automaticallySubmitForm;
        }
        set
        {
            SetProperty(ref _automaticallySubmitForm, value);
        }
    }

    private bool _automaticallySubmitForm;
}
