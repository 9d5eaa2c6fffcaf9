/*
 * Shows the inventory held in one storage place, either a location or a container, and lets the
 * user lock it with a typed reason or unlock it. Prepare stores the StorageDetailsModel passed
 * during navigation. InitializeView, GetProductLocations, the lock calls and the header all read
 * that model, so Prepare must run first. GetProductLocations fetches the storage's inventory,
 * filters it by the current Filter and rebuilds LocationProducts. A successful lock or unlock
 * writes IsLocked on the shared model, and the watcher set up in InitializeView turns that change
 * into lock and unlock button visibility.
 */
using System.Windows.Input;
using EasyStorage.Common.Infrastructure.Extensions;
using EasyStorage.Common.Modules.Warehouse.Storage;
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;
using EasyStorage.Mobile.Core.Infrastructure.Dialogs.DialogService;
using EasyStorage.Mobile.Core.Infrastructure.Extensions;
using EasyStorage.Mobile.Core.Models.Location;
using EasyStorage.Web.Client.Api.Mobile.Modules.Warehouse.Storage.StorageView;
using MvvmCross.Commands;
using MvvmCross.ViewModels;

namespace EasyStorage.Mobile.Core.Modules.Warehouse.Storage.StorageView.ViewModels
{
    public class StoragesStorageDetailsViewModel : BaseViewModel<StorageDetailsModel>
    {
        MvxObservableCollection<LocationProductRowModel> _locationProducts = new();
        public StoragesStorageDetailsViewModel(IBaseClassAggregatedService baseClassAggregatedService)
            : base(baseClassAggregatedService)
        {
        }

        /// <summary>
        /// Set only in Prepare. Its IsLocked is the single value the button visibility is computed
        /// from.
        /// </summary>
        StorageDetailsModel _storageDetails;
        public StorageType StorageType { get; private set; }
        /// <summary>
        /// Static, so it is shared by every instance. It serialises only the step that builds and
        /// assigns the product list.
        /// </summary>
        private static readonly object Lock = new();

        public override async Task InitializeView(bool isAlreadyInitialized)
        {
            // The callback decides which single button shows: unlock when locked, lock when
            // unlocked, and neither when IsLockUnlockButtonVisible is false. Both list screens
            // pass true.
            await WatchProperty(_storageDetails, nameof(_storageDetails.IsLocked), () =>
            {
                IsUnlockButtonVisible = (_storageDetails?.IsLockUnlockButtonVisible ?? false) && _storageDetails.IsLocked;
                IsLockButtonVisible = (_storageDetails?.IsLockUnlockButtonVisible ?? false) && !_storageDetails.IsLocked;

                return Task.CompletedTask;
            });
        }

        public override void Prepare(StorageDetailsModel storageDetails)
        {
            _storageDetails = storageDetails;
            StorageType = _storageDetails.StorageType;
        }

        public async Task GetProductLocations()
        {
            // Fetches the whole inventory of the storage by its Id. Filtering is done here on the
            // client; the request carries no filter.
            var inventoryByStorageResult = await BaseClassAggregatedService.HttpApiClientFactory
                .GetMobileApiAuthorizedClient()
                .Execute(
                    new GetInventoryByStorageRequest(_storageDetails.Id));

            lock (Lock)
            {
                // On failure or missing data, the previous LocationProducts stays in place. On
                // success with no inventory, an empty list replaces it.
                if (inventoryByStorageResult.Success && inventoryByStorageResult.ResponseData is not null)
                {
                    // The list is built separately and assigned in one step, so LocationProducts
                    // changes once per load. ContainerName is filled for any item with a container
                    // barcode, but IsContainerVisible is true only on a location screen.
                    var toSet = new MvxObservableCollection<LocationProductRowModel>();

                    if (inventoryByStorageResult.ResponseData.Inventory.Any())
                    {
                        var cleanFilter = Filter.TrimAndEmptyIfNull();

                        // A row is kept when its location barcode, container barcode, product
                        // barcode or product code contains the cleaned filter; null fields never
                        // match. If the cleaned filter is empty, Contains is true for any non-null
                        // field, so only rows with all four fields null are dropped.
                        toSet.AddRange(inventoryByStorageResult.ResponseData.Inventory.Where(i =>
                            (i.LocationBarcode?.Contains(cleanFilter) ?? false) ||
                            (i.ContainerBarcode?.Contains(cleanFilter) ?? false) ||
                            (i.ProductBarcode?.Contains(cleanFilter) ?? false) ||
                            (i.ProductCode?.Contains(cleanFilter) ?? false)).Select(i => new LocationProductRowModel
                        {
                            ProductDescription = i.ProductDisplayName,
                            IsContainerVisible = StorageType == StorageType.Location && i.ContainerBarcode != null,
                            ContainerName = i.ContainerBarcode != null
                                ? BaseClassAggregatedService.LocalizationService.GetString("global_container") + " " + i.ContainerDisplayName : null,
                            Quantity = i.Quantity,
                            QuantityAllocated = i.QuantityAllocated
                        }));
                    }

                    LocationProducts = toSet;
                }
            }
        }

        /// <summary>
        /// Runs the given back action as is; nothing is checked or saved first.
        /// </summary>
        public void OnBackPressed(Action backPressedActivityImpl)
        {
            backPressedActivityImpl.Invoke();
        }

        public async Task LockCommandHandler()
        {
            await SetIsLockedProperty(isLocked: true);
        }

        public async Task UnlockCommandHandler()
        {
            await SetIsLockedProperty(isLocked: false);
        }

        /// <summary>
        /// Locking asks for a reason in a text-input dialog and sends the request only from the OK
        /// callback, using the typed text. Cancel sends nothing. Unlocking sends the request at
        /// once without a dialog.
        /// </summary>
        private async Task SetIsLockedProperty(bool isLocked)
        {
            if (isLocked)
            {
                var dialogOptions = new DialogOptionsModel
                {
                    Title = BaseClassAggregatedService.LocalizationService.GetString(
                        "storage_lock_reason_dialog_title")
                };

                using var dialog = await BaseClassAggregatedService.DialogService.CreateDialogWithTextInputPositiveNegative(
                    nameof(SetIsLockedProperty) + "Dialog",
                    BaseClassAggregatedService.LocalizationService.GetString(
                        "storage_lock_reason_dialog_text"),
                    BaseClassAggregatedService.LocalizationService.GetString("global_ok"),
                    async (_, reason) => { await SendAndProcessRequestToChangeIsLockedProperty(true, reason); },
                    BaseClassAggregatedService.LocalizationService.GetString("global_cancel"),
                    (_, _) => Task.CompletedTask, options: dialogOptions);

                // Show yields a task whose result is another task. The second await also waits for
                // that inner task before the method returns and the using declaration disposes the
                // dialog.
                await await dialog.Show();
            }
            else
            {
                await SendAndProcessRequestToChangeIsLockedProperty(false);
            }
        }

        /// <summary>
        /// Returns only the Success flag of the response; HandleResponse turns it into state and a
        /// notification.
        /// </summary>
        public async Task<bool> LockStorage(string reason)
        {
            var lockLocationsResult = await BaseClassAggregatedService.HttpApiClientFactory
                .GetMobileApiAuthorizedClient()
                .Execute(new LockStorageRequest(_storageDetails.Id, reason));
            return lockLocationsResult.Success;
        }

        /// <summary>
        /// Sends UnLockLocationRequest with the storage Id for either storage type and returns its
        /// Success flag.
        /// </summary>
        public async Task<bool> UnLockStorage()
        {
            var unlockStorageResult = await BaseClassAggregatedService.HttpApiClientFactory
                .GetMobileApiAuthorizedClient()
                .Execute(new UnLockLocationRequest(_storageDetails.Id));
            return unlockStorageResult.Success;
        }

        /// <summary>
        /// The reason is only passed when locking; unlocking sends none.
        /// </summary>
        private async Task SendAndProcessRequestToChangeIsLockedProperty(bool isLocked, string reason = null)
        {
            var success = isLocked ? await LockStorage(reason) : await UnLockStorage();
            HandleResponse(success, isLocked);
        }

        /// <summary>
        /// Only success changes state: setting IsLocked on the shared model fires the visibility
        /// callback from InitializeView, and a locked or unlocked message is shown. Failure shows a
        /// generic error and leaves the buttons as they were.
        /// </summary>
        public void HandleResponse(bool success, bool isLocked)
        {
            if (success)
            {
                _storageDetails.IsLocked = isLocked;
                var resourceKey = isLocked ? "storage_locked" : "storage_unlocked";
                BaseClassAggregatedService.NotificationService.Notify(
                    BaseClassAggregatedService.LocalizationService.GetString(resourceKey));
            }
            else
            {
                BaseClassAggregatedService.NotificationService.Notify(
                    BaseClassAggregatedService.LocalizationService.GetString(
                        "global_unknown_error"));
            }
        }

        public MvxObservableCollection<LocationProductRowModel> LocationProducts
        {
            get => _locationProducts;
            set => SetProperty(ref _locationProducts, value);
        }

        private string _filter;

        public string Filter
        {
            get => _filter;
            set => SetProperty(ref _filter, value.GetScannedCodeIfContainsMarkers());
        }

        /// <summary>
        /// Localized address label, a space, then the model's FullAddress, for example label + " "
        /// + "C1 (L1)" for a container.
        /// </summary>
        public string StorageHeaderDescription =>
            BaseClassAggregatedService.LocalizationService.GetString("global_address") + " " +
            _storageDetails.FullAddress;

        private bool _isLockButtonVisible;

        public bool IsLockButtonVisible
        {
            get => _isLockButtonVisible;
            set => SetProperty(ref _isLockButtonVisible, value);
        }

        private bool _isUnlockButtonVisible;

        public bool IsUnlockButtonVisible
        {
            get => _isUnlockButtonVisible;
            set => SetProperty(ref _isUnlockButtonVisible, value);
        }

        private ICommand _lockCommand;

        public ICommand LockCommand
        {
            get
            {
                // Each read builds a new command. Its async lambda is used as an Action, so
                // Execute returns at the handler's first await, before the dialog is answered.
                _lockCommand = new MvxCommand(async () => await LockCommandHandler());
                return _lockCommand;
            }
        }

        private ICommand _unlockCommand;

        public ICommand UnlockCommand
        {
            get
            {
                // Same pattern as LockCommand, running UnlockCommandHandler, which sends the
                // unlock request directly.
                _unlockCommand = new MvxCommand(async () => await UnlockCommandHandler());
                return _unlockCommand;
            }
        }
    }
}
