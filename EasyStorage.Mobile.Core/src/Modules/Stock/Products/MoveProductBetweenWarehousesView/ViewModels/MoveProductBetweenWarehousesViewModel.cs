using EasyStorage.Common.Infrastructure.Api;
using EasyStorage.Common.Infrastructure.Exceptions;
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;
using EasyStorage.Mobile.Core.Infrastructure.Command;
using EasyStorage.Mobile.Core.Models.Product;
using EasyStorage.Mobile.Core.Models.Storage;
using EasyStorage.Mobile.Core.Modules.Purchase.Delivery.DeliveryProcessView.Formatters;
using EasyStorage.Web.Client.Api.Mobile;
using EasyStorage.Web.Client.Api.Mobile.Modules.Stock.Product.MoveProductBetweenWarehousesView;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using MvvmCross.Commands;

namespace EasyStorage.Mobile.Core.Modules.Stock.Products.MoveProductBetweenWarehousesView.ViewModels
{
    public class MoveProductBetweenWarehousesViewModel : BaseViewModel
    {
        /// <summary>
        /// Builds the notification text when the server reports a product attribute conflict. It
        /// uses the localization service passed to the constructor.
        /// </summary>
        private readonly ProductAttributeErrorMessageFormatter _attributeErrorFormatter;
        /// <summary>
        /// Set at the start of a move and cleared at its end. Move uses a plain MvxCommand around
        /// an async lambda, so this flag is the only thing stopping a second tap from sending a
        /// second request.
        /// </summary>
        private bool _isMoveRequestPending;

        private ProductAutocompleteItemModel _product;
        private int? _amount;
        private StorageFullModel _sourceStorage;
        private StorageFullModel _destinationStorage;
        private bool? _isCheckedToAllowedMoveBetweenOwners;
        private List<Guid> _allowedSourceProductsIds;
        private ICommand _cancel;
        private ICommand _move;
        private bool _automaticallySubmitForm;

        public MoveProductBetweenWarehousesViewModel(IBaseClassAggregatedService baseClassAggregatedService) : base(baseClassAggregatedService)
        {
            _attributeErrorFormatter = new ProductAttributeErrorMessageFormatter(baseClassAggregatedService.LocalizationService);
        }

        /// <summary>
        /// The tenant settings are copied once, here. Later changes to the global state reach this
        /// form only when it is initialized again.
        /// </summary>
        public override Task InitializeViewObsoleteInFuture(bool isAlreadyInitialized)
        {
            AutoCompleteProductAmountOnMobileMoveProduct = BaseClassAggregatedService.GlobalStateService.ServerSideTenantSettings.MobileSettings.ProductSettings.AutoCompleteProductAmountOnMobileMoveProduct;
            AutomaticallySubmitForm = BaseClassAggregatedService.GlobalStateService.ServerSideTenantSettings.MobileSettings.ProductSettings.ConfirmProductMovementAutomaticallyInMoveProductFormOnMobile;
            AllowMovesBetweenOwners = BaseClassAggregatedService.GlobalStateService.ServerSideTenantSettings.MoveSettings.AllowMovesBetweenOwners;

            // This first sync is done by hand because the watcher below is registered afterwards.
            FormValidatorAutomaticFormSubmission = AutomaticallySubmitForm;

            WatchAutomaticallySubmitForm();

            return Task.CompletedTask;
        }

        private void WatchAutomaticallySubmitForm()
        {
            WatchProperty(
                nameof(AutomaticallySubmitForm),
                () =>
                {
                    // Turning automatic submission on sets Amount to 1, and turning it off clears
                    // Amount. Either way, any value already in the field is replaced.
                    FormValidatorAutomaticFormSubmission = AutomaticallySubmitForm;

                    if (AutomaticallySubmitForm)
                    {
                        Amount = 1;
                        return;
                    }

                    Amount = null;
                },
                false
            );
        }

        /// <summary>
        /// Outside automatic mode the amount is cleared, so the user must enter it. The ??= applies
        /// the tenant default to the owners checkbox only while it is still null, so a choice the
        /// user already made survives re-initialization.
        /// </summary>
        public void InitModel()
        {
            if (!AutomaticallySubmitForm)
            {
                Amount = null;
            }

            IsCheckedToAllowedMoveBetweenOwners ??= AllowMovesBetweenOwners;
        }

        #region Commands

        public async Task CancelHandler()
        {
            BaseClassAggregatedService.KeyboardService.HideKeyboard();
            await Close();
        }

        /// <summary>
        /// Needs both a product and a source storage, plus the auto-fill setting. On a failed
        /// request Amount is left as it was and nothing is reported.
        /// </summary>
        public async Task SetProductAmountIfProductOrSourceStorageChanged()
        {
            if (Product != null && SourceStorage != null)
            {
                if (AutoCompleteProductAmountOnMobileMoveProduct)
                {
                    var result = await BaseClassAggregatedService.HttpApiClientFactory.GetMobileApiAuthorizedClient().Execute(new GetProductAmountOnStorageRequest(Product.Id, SourceStorage.Id));

                    if (result.Success)
                    {
                        Amount = result.ResponseData.Amount;
                    }
                }
            }
        }

        /// <summary>
        /// The autoMovement flag marks calls that do not come from the Move command. Such calls are
        /// ignored unless automatic submission is enabled.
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

            // A missing field, or an amount of 0 or less, ends the call silently with no
            // notification. Only the pending flag is reset.
            if (DestinationStorage != null && Product != null && SourceStorage != null && Amount.HasValue)
            {
                if (Amount.Value > 0)
                {
                    // Moving between different owners needs the checkbox to be exactly true. For
                    // example, owners A and B with the checkbox null or false produce the
                    // not-allowed notice, and no request is sent.
                    if (SourceStorage.OwnerId == DestinationStorage.OwnerId || IsCheckedToAllowedMoveBetweenOwners == true)
                    {
                        var result = await BaseClassAggregatedService.HttpApiClientFactory.GetMobileApiAuthorizedClient().Execute(new MoveProductBetweenWarehousesRequest(Product.Id, Amount.Value, SourceStorage.Id, DestinationStorage.Id, SourceStorage.WarehouseId, DestinationStorage.WarehouseId));

                        if (result.Success)
                        {
                            BaseClassAggregatedService.AudioService.PlaySuccessAlarmShort();

                            // InitView is called directly here, unlike in the convert form, so it
                            // runs on whatever thread resumes after the await.
                            InitView?.Invoke();

                            BaseClassAggregatedService.NotificationService.Notify(BaseClassAggregatedService.LocalizationService.GetString("move_product_moved"));
                        }
                        else
                        {
                            BaseClassAggregatedService.AudioService.PlayDangerAlarmShort();

                            // Attribute conflicts get a message built from the error data and
                            // shown through NotifyError with an empty first argument. All other
                            // errors go to the shared move-error processing.
                            if (result.ErrorCode == BusinessLogicErrorCode.ProductAttributesConflict)
                            {
                                var notification = _attributeErrorFormatter.FormatAttributeConflictMessage(
                                    result.ErrorDataDictionary
                                );

                                BaseClassAggregatedService.NotificationService.NotifyError(string.Empty, notification);
                            }
                            else
                            {
                                BaseClassAggregatedService.ApiErrorProcessingService.ProcessMoveErrorResponse(result.ErrorCode, result.ErrorDataDictionary);
                            }
                        }
                    }
                    else
                    {
                        BaseClassAggregatedService.NotificationService.Notify(BaseClassAggregatedService.LocalizationService.GetString("move_between_w2w_owner_not_allowed"));
                    }
                }
            }

            _isMoveRequestPending = false;
        }

        #endregion

        #region Properties

        public ProductAutocompleteItemModel Product
        {
            get => _product;
            set => SetProperty(ref _product, value);
        }

        public int? Amount
        {
            get => _amount;
            set => SetProperty(ref _amount, value);
        }

        public StorageFullModel SourceStorage
        {
            get => _sourceStorage;
            set => SetProperty(ref _sourceStorage, value);
        }

        public StorageFullModel DestinationStorage
        {
            get => _destinationStorage;
            set => SetProperty(ref _destinationStorage, value);
        }

        /// <summary>
        /// Nullable so that InitModel can tell "not yet set" apart from an explicit false.
        /// </summary>
        public bool? IsCheckedToAllowedMoveBetweenOwners
        {
            get => _isCheckedToAllowedMoveBetweenOwners;
            set => SetProperty(ref _isCheckedToAllowedMoveBetweenOwners, value);
        }

        public List<Guid> AllowedSourceProductsIds
        {
            get => _allowedSourceProductsIds;
            set => SetProperty(ref _allowedSourceProductsIds, value);
        }

        #endregion

        #region ICommand

        public ICommand Cancel
        {
            get
            {
                _cancel = new MvxAsyncCommand(CancelHandler);
                return _cancel;
            }
        }

        public ICommand Move
        {
            get
            {
                // The async lambda is not awaited by MvxCommand. A second execution can therefore
                // start before the first finishes, which MoveHandler's pending flag absorbs.
                _move = new MvxCommand(async () => { await MoveHandler(); });
                return _move;
            }
        }

        #endregion

        #region Settings

        /// <summary>
        /// Raises change notifications so the watcher registered in WatchAutomaticallySubmitForm
        /// reacts to toggles after initialization.
        /// </summary>
        public bool AutomaticallySubmitForm
        {
            get => _automaticallySubmitForm;
            set => SetProperty(ref _automaticallySubmitForm, value);
        }

        /// <summary>
        /// Plain auto-properties: changing them raises no notification and triggers no watcher.
        /// </summary>
        public bool AutoCompleteProductAmountOnMobileMoveProduct { get; set; }

        public bool AllowMovesBetweenOwners { get; set; }

        #endregion
    }
}
