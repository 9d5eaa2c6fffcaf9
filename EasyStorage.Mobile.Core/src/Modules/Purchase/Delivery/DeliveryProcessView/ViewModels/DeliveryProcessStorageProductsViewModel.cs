/*
 * Backs the screen for one storage container within a delivery: it shows the container's header
 * fields and product rows, and lets the operator lock, unlock, delete or release the container for
 * transport. PrepareViewModel must run first, because every other member reads the container row
 * it stores. Each action calls the mobile API and, on success, writes the new IsLocked or
 * TaskState back onto that row. SetVisibilityForCommandButtons then recomputes the buttons from
 * those two values. Messenger messages tell other delivery screens to reload or update after a
 * change.
 */
using EasyStorage.Common.Infrastructure.HttpClient;
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;
using EasyStorage.Mobile.Core.Infrastructure.Dialogs.DialogService;
using EasyStorage.Mobile.Core.Models.Messenger.DeliveryProcess;
using GetDeliveryContainersRequest = EasyStorage.Mobile.Core.Models.Messenger.DeliveryProcess.GetDeliveryContainersRequest;
using EasyStorage.Mobile.Core.Modules.Purchase.Delivery.DeliveryListView.Models;
using EasyStorage.Mobile.Core.Modules.Purchase.Delivery.DeliveryProcessView.Models;
using EasyStorage.Web.Client.Api.Mobile.Modules.Purchase.Delivery.DeliveryProcessView;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using System.Windows.Input;
using TaskState = EasyStorage.Common.Modules.OperatorTask.OperatorTask.TaskState;

namespace EasyStorage.Mobile.Core.Modules.Purchase.Delivery.DeliveryProcessView.ViewModels
{
    public class DeliveryProcessStorageProductsViewModel : BaseViewModel<ShowDeliveryProcessStorageProductsModel>
    {
        /// <summary>
        /// Supplied by the navigation parameter; lock, unlock and release write their results back
        /// into it, and button visibility is derived from it.
        /// </summary>
        private DeliveryStorageListRowModel _deliveryContainer;
        /// <summary>
        /// Static, so the flag is shared by every instance of this view model, and at most one
        /// products fetch runs at a time across them. A call made while another is in flight
        /// returns without loading anything.
        /// </summary>
        private static bool _fetchingStorageDeliveryProducts = false;
        private static readonly object Lock = new();
        /// <summary>
        /// Localized prefix for each row's amount text, loaded in PrepareViewModel.
        /// </summary>
        private string _received = string.Empty;

        private bool _isLockButtonVisible;
        private bool _isUnlockButtonVisible;
        private bool _isDeleteButtonVisible;
        private bool _isReleaseButtonVisible;

        private MvxObservableCollection<DeliveryProductListRowModel> _deliveryStorageProductsList = [];
        private DeliveryListRowModel _selectedDelivery;
        private string _containerText;
        private string _weightString;
        private string _destinationZoneName;

        private ICommand _lockCommand;
        private ICommand _unlockCommand;
        private ICommand _deleteStorageCommand;
        private ICommand _releaseCommand;

        public DeliveryProcessStorageProductsViewModel(IBaseClassAggregatedService baseClassAggregatedService) : base(baseClassAggregatedService)
        {
        }

        /// <summary>
        /// The container must be stored before SetVisibilityForCommandButtons runs, since that
        /// method reads IsLocked and TaskState from it.
        /// </summary>
        protected override void PrepareViewModel(ShowDeliveryProcessStorageProductsModel param)
        {
            BaseClassAggregatedService.KeyboardService.HideKeyboard();

            SelectedDelivery = param.SelectedDelivery;
            _deliveryContainer = param.DeliveryConatiner;

            SetVisibilityForCommandButtons();
            ContainerText = _deliveryContainer.Name;
            WeightString = _deliveryContainer.WeightString;
            DestinationZoneName = _deliveryContainer.DestinationZoneName;

            _received = BaseClassAggregatedService.LocalizationService.GetString("delivery_process_add_amount_received");
        }

        /// <summary>
        /// Replaces the whole products collection rather than editing it in place, so the bound
        /// list is rebuilt from scratch on each successful load.
        /// </summary>
        public async Task GetStorageDeliveryProducts()
        {
            // The check and the set happen under one lock so two concurrent callers cannot both
            // pass the check.
            lock (Lock)
            {
                if (_fetchingStorageDeliveryProducts)
                {
                    return;
                }

                _fetchingStorageDeliveryProducts = true;
            }

            // Fully qualified because a messenger message with the same name is also imported.
            // This request is the API call carrying the delivery and container ids.
            var req = new EasyStorage.Web.Client.Api.Mobile.Modules.Purchase.Delivery.DeliveryProcessView.GetDeliveryProductsRequest(_deliveryContainer.DeliveryId, _deliveryContainer.Id);
            var response = await BaseClassAggregatedService.HttpApiClientFactory.GetMobileApiAuthorizedClient().Execute(req);

            lock (Lock)
            {
                if (response.Success)
                {
                    if (response.ResponseData?.Products is not null)
                    {
                        // Each API product becomes one row. For example, a product with
                        // QuantityReceived 5 gets amount text made of the received prefix, then 5,
                        // then the localized unit name. That text and the display name are colored
                        // according to NeedsSpecialHandling.
                        DeliveryStorageProductsList = new MvxObservableCollection<DeliveryProductListRowModel>(response.ResponseData.Products.Select(p => new DeliveryProductListRowModel
                        {
                            DisplayName = p.ProductDisplayName,
                            DisplayNameTextFormatted = BaseClassAggregatedService.ProductColorService.ColorProductText(p.ProductDisplayName, p.NeedsSpecialHandling),
                            Code = p.ProductCode,
                            DeliveryId = _deliveryContainer.DeliveryId,
                            NeedsSpecialHandling = p.NeedsSpecialHandling,
                            AmountTextFormatted = BaseClassAggregatedService.ProductColorService.ColorProductText($"{_received} {p.QuantityReceived} {BaseClassAggregatedService.LocalizationService.GetString(p.MeasurementUnitName)}", p.NeedsSpecialHandling),
                            Quantity = p.QuantityReceived,
                            Id = p.ProductId,
                            DestinationZoneId = p.DestinationZoneId,
                            MeasurementUnitSymbol = BaseClassAggregatedService.LocalizationService.GetString(p.MeasurementUnitName)
                        }));

                        // Cleared here because the early return skips the reset at the end of the
                        // method.
                        _fetchingStorageDeliveryProducts = false;
                        return;
                    }
                }

                // A failed call or a missing product list leaves an empty collection rather than
                // null. In that case ReleaseHandler finds no first product and reports an error.
                DeliveryStorageProductsList = new MvxObservableCollection<DeliveryProductListRowModel>();
            }

            _fetchingStorageDeliveryProducts = false;
        }

        public async Task LockCommandHandler()
        {
            await SetIsLockedProperty(true);
        }

        public async Task UnlockCommandHandler()
        {
            await SetIsLockedProperty(false);
        }

        /// <summary>
        /// Asks for confirmation before deleting the container. Success requires both the
        /// transport-level Success and the IsSuccess flag in the response body.
        /// </summary>
        public async Task DeleteHandler()
        {
            using var dialog = await BaseClassAggregatedService.DialogService.CreateDialogWithTextYesNo("DeliveryProcessDeleteStorageDialog", BaseClassAggregatedService.LocalizationService.GetString("delivery_process_delete_storage_question"), async (_) =>
            {
                var response = await BaseClassAggregatedService.HttpApiClientFactory.GetMobileApiAuthorizedClient().Execute(new DeleteContainerRequest(_deliveryContainer.Id));

                if (response.Success && response.ResponseData.IsSuccess)
                {
                    BaseClassAggregatedService.NotificationService.Notify(BaseClassAggregatedService.LocalizationService.GetString("delivery_process_delete_storage_confirmation"));

                    // Both refresh messages go out before Close, so the containers list for the
                    // selected delivery and the delivery's products are reloaded elsewhere once
                    // this screen is gone.
                    BaseClassAggregatedService.Messenger.Publish(new GetDeliveryContainersRequest(this) { DeliveryId = _selectedDelivery.Id }, false);
                    BaseClassAggregatedService.Messenger.Publish(new EasyStorage.Mobile.Core.Models.Messenger.DeliveryProcess.GetDeliveryProductsRequest(this), false);

                    await Close();
                }
                else
                {
                    BaseClassAggregatedService.NotificationService.Notify(BaseClassAggregatedService.LocalizationService.GetString("global_unknown_error"));
                }
            }, (_) =>
            {
                BaseClassAggregatedService.NotificationService.Notify(BaseClassAggregatedService.LocalizationService.GetString("global_operation_canceled"));
                return Task.CompletedTask;
            }, null);

            // Show yields a task whose result is itself a task, and both are awaited before the
            // handler completes.
            await await dialog.Show();
        }

        /// <summary>
        /// Releases the container by creating a put-away task that carries only the first product
        /// row. For example, with rows A (quantity 3) and B (quantity 7), the request sends A's Id
        /// and 3, along with the container's id and destination zone.
        /// </summary>
        public async Task ReleaseHandler()
        {
            using var dialog = await BaseClassAggregatedService.DialogService.CreateDialogWithTextYesNo("DeliveryProcessReleaseStorageForTransportDialog", BaseClassAggregatedService.LocalizationService.GetString("delivery_process_realease_storage_for_transport_question"), async (_) =>
            {
                var product = DeliveryStorageProductsList?.FirstOrDefault();

                if (product is null)
                {
                    BaseClassAggregatedService.NotificationService.Notify(BaseClassAggregatedService.LocalizationService.GetString("global_unknown_error"));
                    return;
                }

                // Hidden before the request so the button cannot be pressed again while the call
                // is pending.
                IsReleaseButtonVisible = false;

                var response = await BaseClassAggregatedService.HttpApiClientFactory.GetMobileApiAuthorizedClient().Execute(
                    new CreatePutAwayTaskRequest(
                        SelectedDelivery.Id,
                        product.Id,
                        product.Quantity,
                        _deliveryContainer.Id,
                        _deliveryContainer.DestinationZoneId));

                if (response.Success)
                {
                    // Marking the task Executing makes SetVisibilityForCommandButtons hide both
                    // release and delete, since those buttons are shown only for Ready.
                    _deliveryContainer.TaskState = TaskState.Executing;
                    BaseClassAggregatedService.NotificationService.Notify(BaseClassAggregatedService.LocalizationService.GetString("delivery_process_realease_storage_for_transport_completed"));

                    SetVisibilityForCommandButtons();
                    BaseClassAggregatedService.Messenger.Publish(new GetDeliveryContainersRequest(this) { DeliveryId = _selectedDelivery.Id }, false);
                }
                else
                {
                    // On failure the button comes back so the operator can retry.
                    IsReleaseButtonVisible = true;

                    if (response.ErrorCode == EasyStorage.Common.Infrastructure.Exceptions.BusinessLogicErrorCode.ContainerWasAlreadyReleased)
                    {
                        BaseClassAggregatedService.NotificationService.Notify(BaseClassAggregatedService.LocalizationService.GetString("delivery_process_container_has_been_already_released"));

                        // The server reports the container as already released, so a retry would
                        // fail again and the button stays hidden.
                        IsReleaseButtonVisible = false;
                    }
                    else
                    {
                        BaseClassAggregatedService.ApiErrorProcessingService.ProcessErrorResponse(response.ErrorCode);
                    }
                }
            }, (_) =>
            {
                BaseClassAggregatedService.NotificationService.Notify(BaseClassAggregatedService.LocalizationService.GetString("global_operation_canceled"));
                return Task.CompletedTask;
            }, null);

            await await dialog.Show();
        }

        /// <summary>
        /// Each visibility setter goes through SetProperty so bound buttons update when the value
        /// changes.
        /// </summary>
        public bool IsLockButtonVisible
        {
            get => _isLockButtonVisible;
            set => SetProperty(ref _isLockButtonVisible, value);
        }

        public bool IsUnlockButtonVisible
        {
            get => _isUnlockButtonVisible;
            set => SetProperty(ref _isUnlockButtonVisible, value);
        }

        public bool IsDeleteButtonVisible
        {
            get => _isDeleteButtonVisible;
            set => SetProperty(ref _isDeleteButtonVisible, value);
        }

        public bool IsReleaseButtonVisible
        {
            get => _isReleaseButtonVisible;
            set => SetProperty(ref _isReleaseButtonVisible, value);
        }

        public DeliveryListRowModel SelectedDelivery
        {
            get => _selectedDelivery;
            set => SetProperty(ref _selectedDelivery, value);
        }

        public string ContainerText
        {
            get => _containerText;
            set => SetProperty(ref _containerText, value);
        }

        public string WeightString
        {
            get => _weightString;
            set => SetProperty(ref _weightString, value);
        }

        public string DestinationZoneName
        {
            get => _destinationZoneName;
            set => SetProperty(ref _destinationZoneName, value);
        }

        /// <summary>
        /// Assigning a new collection raises a change notification, so the view rebinds to the
        /// replacement list.
        /// </summary>
        public MvxObservableCollection<DeliveryProductListRowModel> DeliveryStorageProductsList
        {
            get => _deliveryStorageProductsList;
            set => SetProperty(ref _deliveryStorageProductsList, value);
        }

        /// <summary>
        /// Each command is created on first access and then cached, so bindings always receive the
        /// same instance.
        /// </summary>
        public ICommand LockCommand
        {
            get
            {
                _lockCommand ??= new MvxAsyncCommand(LockCommandHandler);
                return _lockCommand;
            }
        }

        public ICommand UnlockCommand
        {
            get
            {
                _unlockCommand ??= new MvxAsyncCommand(UnlockCommandHandler);
                return _unlockCommand;
            }
        }

        public ICommand DeleteCommand
        {
            get
            {
                _deleteStorageCommand ??= new MvxAsyncCommand(DeleteHandler);
                return _deleteStorageCommand;
            }
        }

        public ICommand ReleaseCommand
        {
            get
            {
                _releaseCommand ??= new MvxAsyncCommand(ReleaseHandler);
                return _releaseCommand;
            }
        }

        /// <summary>
        /// Locking first asks the operator for a reason in a text-input dialog, and that reason is
        /// sent with the request. Unlocking goes straight to the request with no dialog.
        /// </summary>
        private async Task SetIsLockedProperty(bool isLocked)
        {
            if (isLocked)
            {
                using var dialog = await BaseClassAggregatedService.DialogService.CreateDialogWithTextInputOk("DeliveryProcessSetIsLockedPropertyDialog", BaseClassAggregatedService.LocalizationService.GetString("delivery_process_lock_container_reason_dialog_text"), async (_, reason) =>
                {
                    await SendAndProcessRequestToChangeIsLockedProperty(true, reason);
                }, null, new DialogOptionsModel { Title = BaseClassAggregatedService.LocalizationService.GetString("delivery_process_lock_container_reason_dialog_title") });

                await await dialog.Show();
            }
            else
            {
                await SendAndProcessRequestToChangeIsLockedProperty(false);
            }
        }

        /// <summary>
        /// Only the transport-level Success is checked here, unlike deletion, which also checks a
        /// flag in the response body.
        /// </summary>
        private async Task SendAndProcessRequestToChangeIsLockedProperty(bool isLocked, string lockComment = null)
        {
            bool success;
            
            if (isLocked)
            {
                success = (await BaseClassAggregatedService.HttpApiClientFactory.GetMobileApiAuthorizedClient().Execute(new LockContainerRequest(_deliveryContainer.Id, lockComment))).Success;
            }
            else
            {
                success = (await BaseClassAggregatedService.HttpApiClientFactory.GetMobileApiAuthorizedClient().Execute(new UnLockContainerRequest(_deliveryContainer.Id))).Success;
            }


            if (success)
            {
                // Local state changes only after the server accepts the request, so a failure
                // leaves the container and the buttons as they were.
                _deliveryContainer.IsLocked = isLocked;
                SetVisibilityForCommandButtons();

                string op = isLocked ? "delivery_process_storage_locked" : "delivery_process_storage_unlocked";
                BaseClassAggregatedService.NotificationService.Notify(BaseClassAggregatedService.LocalizationService.GetString(op));

                // The message carries the updated container row so other screens can show the new
                // lock state without refetching.
                BaseClassAggregatedService.Messenger.Publish(new DeliveryStorageIsLockedPropertyChanged(this, _deliveryContainer), false);
            }
            else
            {
                BaseClassAggregatedService.NotificationService.Notify(BaseClassAggregatedService.LocalizationService.GetString("global_unknown_error"));
            }
        }

        /// <summary>
        /// Lock and Unlock are always opposite. Release and Delete are shown together only while
        /// TaskState is Ready. For example, a locked container with TaskState Executing shows only
        /// Unlock. This call also overrides any value ReleaseHandler set directly on
        /// IsReleaseButtonVisible.
        /// </summary>
        private void SetVisibilityForCommandButtons()
        {
            IsLockButtonVisible = !_deliveryContainer.IsLocked;
            IsUnlockButtonVisible = !IsLockButtonVisible;
            IsReleaseButtonVisible = _deliveryContainer.TaskState == TaskState.Ready;
            IsDeleteButtonVisible = IsReleaseButtonVisible;
        }
    }
}
