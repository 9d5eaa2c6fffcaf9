/*
 * Shows one container or location that was handed in through PrepareViewModel, lists the inventory
 * held there and lets the user lock or unlock it. The stored StorageDetailsModel is shared by
 * every step: its Id drives both the inventory request and the lock requests, and its flags decide
 * which lock button shows. GetProductLocations fetches the inventory, filters it locally by Filter
 * and replaces LocationProducts. The lock and unlock commands go through SetIsLockedProperty, the
 * server request, HandleResponse and then the button visibility update.
 */
using System.Windows.Input;
using EasyStorage.Common.Infrastructure.Extensions;
using EasyStorage.Common.Modules.Warehouse.Storage;
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;
using EasyStorage.Mobile.Core.Infrastructure.Extensions;
using EasyStorage.Mobile.Core.Models.Location;
using EasyStorage.Web.Client.Api.Mobile.Modules.Warehouse.Storage.StorageView;
using MvvmCross.Commands;
using MvvmCross.ViewModels;

namespace EasyStorage.Mobile.Core.Modules.Warehouse.Storage.StoragesView.ViewModels;

public class StorageDetailsViewModel : BaseViewModel<StorageDetailsModel>
{
    /// <summary>
    /// Set in PrepareViewModel; the request methods dereference its Id without a null check, so
    /// they need it set first.
    /// </summary>
    private StorageDetailsModel _storageDetails;
    private string _filter;
    private MvxObservableCollection<LocationProductRowModel> _locationProducts = new();

    public StorageType StorageType { get; private set; }

    public StorageDetailsViewModel(IBaseClassAggregatedService baseClassAggregatedService) : base(baseClassAggregatedService)
    {
    }

    public override Task InitializeViewObsoleteInFuture(bool isAlreadyInitialized)
    {
        // The watch is registered only if PrepareViewModel has already stored the details;
        // otherwise nothing is watched.
        WatchStorageDetailsChanges();

        return Task.CompletedTask;
    }

    private void WatchStorageDetailsChanges()
    {
        if (_storageDetails is not null)
        {
            // SetProperty on the model's IsLocked raises the change that runs this callback, so
            // the buttons follow any later lock change made to the same model instance.
            this.WatchProperty(_storageDetails, nameof(_storageDetails.IsLocked), () =>
            {
                UpdateLockButtonVisibility();

                return Task.CompletedTask;
            });
        }
    }

    /// <summary>
    /// Static, so every instance of this view model takes the same lock when it swaps in a new
    /// inventory list.
    /// </summary>
    private static readonly object Lock = new();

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
            // Created once on first access and reused; the async lambda is fire-and-forget from
            // MvxCommand's point of view.
            _lockCommand ??= new MvxCommand(async () => await LockCommandHandler());

            return _lockCommand;
        }
    }

    private ICommand _unlockCommand;
    public ICommand UnlockCommand
    {
        get
        {
            _unlockCommand ??= new MvxCommand(async () => await UnlockCommandHandler());

            return _unlockCommand;
        }
    }

    /// <summary>
    /// At most one of the two buttons is visible, and both are hidden when there are no details or
    /// the model turns the buttons off. For example, IsLockUnlockButtonVisible true and IsLocked
    /// true show Unlock and hide Lock.
    /// </summary>
    private void UpdateLockButtonVisibility()
    {
        IsUnlockButtonVisible = _storageDetails is not null
                                && _storageDetails.IsLockUnlockButtonVisible
                                && _storageDetails.IsLocked;

        IsLockButtonVisible = _storageDetails is not null
                              && _storageDetails.IsLockUnlockButtonVisible
                              && _storageDetails.IsLocked == false;
    }

    protected override void PrepareViewModel(StorageDetailsModel storageDetails)
    {
        _storageDetails = storageDetails;
        // Copied once here, so later changes to the model's StorageType do not reach this
        // property, which the row mapping reads.
        StorageType = _storageDetails.StorageType;
    }

    public async Task GetProductLocations()
    {
        // The request is built from the stored details' Id.
        var response = await BaseClassAggregatedService.HttpApiClientFactory.GetMobileApiAuthorizedClient()
            .Execute(new GetInventoryByStorageRequest(_storageDetails.Id));

        lock (Lock)
        {
            // On a failed call or one with no data, the current list stays as it is.
            if (response.Success && response.ResponseData is not null)
            {
                var items = new MvxObservableCollection<LocationProductRowModel>();

                // An empty inventory still reaches the assignment below, so the screen is cleared
                // to an empty list.
                if (response.ResponseData.Inventory.Any())
                {
                    // Read once, so every row is tested against the same filter text.
                    var cleanFilter = Filter.TrimAndEmptyIfNull();

                    // A row is kept if any of its four codes contains the filter, using
                    // case-sensitive ordinal matching. An empty filter matches every row that has
                    // at least one non-null code, because Contains with an empty string returns
                    // true. The container line is shown only when viewing a location and the row
                    // has a container.
                    items.AddRange(response.ResponseData.Inventory
                        .Where(i =>
                               (i.LocationBarcode != null && i.LocationBarcode.Contains(cleanFilter)) ||
                               (i.ContainerBarcode != null && i.ContainerBarcode.Contains(cleanFilter)) ||
                               (i.ProductBarcode != null && i.ProductBarcode.Contains(cleanFilter)) ||
                               (i.ProductCode != null && i.ProductCode.Contains(cleanFilter)))
                        .Select(i => new LocationProductRowModel
                        {
                            ProductDescription = i.ProductDisplayName,

                            IsContainerVisible = StorageType == StorageType.Location && i.ContainerBarcode is not null,
                            ContainerName = i.ContainerBarcode is not null ? $"{BaseClassAggregatedService.LocalizationService.GetString("global_container")} {i.ContainerDisplayName}" : null,

                            Quantity = i.Quantity,
                            QuantityAllocated = i.QuantityAllocated
                        }));
                }

                // A new collection is assigned rather than the old one being edited, so bindings
                // get a single property change.
                LocationProducts = items;
            }
        }
    }

    public MvxObservableCollection<LocationProductRowModel> LocationProducts
    {
        get => _locationProducts;
        set => SetProperty(ref _locationProducts, value);
    }

    public string Filter
    {
        get => _filter;
        set
        {
            // Stores the result of the scanned-code extension instead of the raw input, so a
            // scanned value and a typed one filter the same way. Changing the filter does not
            // reload the list; GetProductLocations must be called again.
            var scannedCode = value.GetScannedCodeIfContainsMarkers();

            SetProperty(ref _filter, scannedCode);
        }
    }

    public string StorageHeaderDescription
    {
        get
        {
            // Shows "N/A" after the localized label when no details were prepared. It is computed
            // on read and raises no change of its own.
            var title = $"{BaseClassAggregatedService.LocalizationService.GetString("global_address")} {_storageDetails?.FullAddress ?? "N/A"}";

            return title;
        }
    }

    private async Task LockCommandHandler()
    {
        await SetIsLockedProperty(true);
    }

    private async Task UnlockCommandHandler()
    {
        await SetIsLockedProperty(false);
    }

    /// <summary>
    /// Locking needs a reason from the user, so it goes through a text-input dialog; unlocking
    /// sends its request at once.
    /// </summary>
    private async Task SetIsLockedProperty(bool isLocked)
    {
        if (isLocked)
        {
            using var dialog = await BaseClassAggregatedService.DialogService.CreateDialogWithTextInputPositiveNegative(
                dialogId: "SetIsLockedPropertyDialog",
                text: BaseClassAggregatedService.LocalizationService.GetString("storage_lock_reason_dialog_text"),
                textPositive: BaseClassAggregatedService.LocalizationService.GetString("global_ok"),
                actionPositive: async (_, reason) =>
                {
                    // The request is sent only from the positive button, with the text the user
                    // typed as the reason; cancelling sends nothing.
                    await SendAndProcessRequestToChangeIsLockedProperty(true, reason);
                },
                textNegative: BaseClassAggregatedService.LocalizationService.GetString("global_cancel"),
                actionNegative: (_, _) =>
                {
                    // Intentionally empty. No action required on cancel.
                    return Task.CompletedTask;
                },
                options: new()
                {
                    Title = BaseClassAggregatedService.LocalizationService.GetString("storage_lock_reason_dialog_title"),
                });

            // Show returns a task that is itself awaited, so this method continues only after both
            // complete. The using then disposes the dialog.
            await (await dialog.Show());
        }
        else
        {
            await SendAndProcessRequestToChangeIsLockedProperty(false);
        }
    }

    private async Task<bool> LockStorage(string reason)
    {
        var response = await BaseClassAggregatedService.HttpApiClientFactory.GetMobileApiAuthorizedClient()
            .Execute(new LockStorageRequest(_storageDetails.Id, reason));

        return response.Success;
    }

    private async Task<bool> UnLockStorage()
    {
        var response = await BaseClassAggregatedService.HttpApiClientFactory.GetMobileApiAuthorizedClient()
            .Execute(new UnLockLocationRequest(_storageDetails.Id));

        return response.Success;
    }

    /// <summary>
    /// The reason is passed only when locking; the unlock request carries just the Id.
    /// </summary>
    private async Task SendAndProcessRequestToChangeIsLockedProperty(bool isLocked, string? reason = null)
    {
        var success = isLocked switch
        {
            true => await LockStorage(reason),
            false => await UnLockStorage()
        };

        HandleResponse(success, isLocked);
    }

    private void HandleResponse(bool success, bool isLocked)
    {
        if (success)
        {
            // Updated only after the server reports success, so a failed request leaves the local
            // lock state and the buttons unchanged.
            _storageDetails.IsLocked = isLocked;

            var notificationMessageResourceKey = isLocked ? "storage_locked" : "storage_unlocked";

            BaseClassAggregatedService.NotificationService
                .Notify(BaseClassAggregatedService.LocalizationService.GetString(notificationMessageResourceKey));

            // Called directly as well as through the watch, so the buttons stay in step even when
            // no watch was registered.
            UpdateLockButtonVisibility();
        }
        else
        {
            // A failure gives one generic message, with no detail about why the request failed.
            BaseClassAggregatedService.NotificationService.Notify(BaseClassAggregatedService.LocalizationService.GetString("global_unknown_error"));
        }
    }

    public void OnBackPressed(Action backPressedActivityImpl)
    {
        // Only runs the action the caller supplied; this view model adds no steps of its own.
        backPressedActivityImpl.Invoke();
    }
}
