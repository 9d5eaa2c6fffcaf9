/*
 * Moves a container to a storage that may be in another warehouse. When the owners differ, the
 * move goes ahead only if the user's toggle is on. Initialization copies the tenant's
 * AllowMovesBetweenOwners setting, and InitModel uses it as the toggle's default. MoveHandler
 * ignores repeat triggers while a request is pending. It checks ownership, then sends container
 * and destination ids together with both warehouse ids. On success it plays a sound, invokes
 * InitView and shows a message that depends on the destination type and lock state. On failure it
 * plays a danger sound and passes the error to ApiErrorProcessingService.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;
using EasyStorage.Mobile.Core.Models.Storage;
using EasyStorage.Web.Client.Api.Mobile.Modules.Warehouse.Container.MoveContainerBetweenWarehousesView;
using MvvmCross.Commands;

namespace EasyStorage.Mobile.Core.Modules.Warehouse.Container.MoveContainerBetweenWarehousesView.ViewModels;

public class MoveContainerBetweenWarehousesViewModel : BaseViewModel
{
    private bool _isMoveRequestPending;

    public MoveContainerBetweenWarehousesViewModel(IBaseClassAggregatedService baseClassAggregatedService) : base(baseClassAggregatedService)
    {
    }

    public override Task InitializeViewObsoleteInFuture(bool isAlreadyInitialized)
    {
        FormValidatorAutomaticFormSubmission = true;
        // Read once at initialization, so tenant setting changes are picked up only on the next
        // initialization.
        AllowMovesBetweenOwners = BaseClassAggregatedService.GlobalStateService.ServerSideTenantSettings.MoveSettings.AllowMovesBetweenOwners;
        return Task.CompletedTask;
    }

    private StorageFullModel? _container;

    public StorageFullModel? Container
    {
        get => _container;
        set => SetProperty(ref _container, value);
    }
    
    private StorageFullModel? _destinationStorage;
    
    public StorageFullModel? DestinationStorage
    {
        get => _destinationStorage;
        set => SetProperty(ref _destinationStorage, value);
    }
    
    /// <summary>
    /// W2W-O: Checked for Owner move permission
    /// </summary>
    private bool? _isCheckedToAllowedMoveBetweenOwners;
    /// <summary>
    /// Null means not yet set, so InitModel can tell the default apart from a user choice.
    /// </summary>
    public bool? IsCheckedToAllowedMoveBetweenOwners
    {
        get => _isCheckedToAllowedMoveBetweenOwners;
        set => SetProperty(ref _isCheckedToAllowedMoveBetweenOwners, value);
    }
    
    /// <summary>
    /// Call after initialization. Called earlier, it copies a still-false AllowMovesBetweenOwners,
    /// and ??= never overwrites that false later.
    /// </summary>
    public void InitModel()
    {
        IsCheckedToAllowedMoveBetweenOwners ??= AllowMovesBetweenOwners;
    }
    
    /// <summary>
    /// W2W-O: ToggleButton permission
    /// </summary>
    public bool AllowMovesBetweenOwners { get; set; }

    private MvxAsyncCommand? _cancel;

    /// <summary>
    /// Each read builds a new command; the field only keeps the latest one.
    /// </summary>
    public ICommand Cancel
    {
        get
        {
            _cancel = new MvxAsyncCommand(CancelHandler);
            return _cancel;
        }
    }

    public async Task CancelHandler()
    {
        BaseClassAggregatedService.KeyboardService.HideKeyboard();
        await Close();
    }

    private MvxCommand? _move;

    public ICommand Move
    {
        get
        {
            _move = new MvxCommand(async () => await MoveHandler());
            return _move;
        }
    }

    /// <summary>
    /// _isMoveRequestPending makes a second Move, triggered while the request is awaited, return at
    /// once. The flag is cleared at the end of the method.
    /// </summary>
    public async Task MoveHandler()
    {
        if (_isMoveRequestPending)
            return;
        _isMoveRequestPending = true;
        BaseClassAggregatedService.KeyboardService.HideKeyboard();

        // If either storage is missing, the only effect is hiding the keyboard.
        if (DestinationStorage != null && Container != null)
        {
            // Differing owners require the toggle to be exactly true. Owners A and B with a null
            // or false toggle give the not-allowed notification, and no request is sent.
            if (DestinationStorage.OwnerId != Container.OwnerId && IsCheckedToAllowedMoveBetweenOwners != true)
            {
                BaseClassAggregatedService.NotificationService.Notify(BaseClassAggregatedService.LocalizationService.GetString("move_between_w2w_owner_not_allowed"));
            }
            else
            {
                // These values are captured before the request and before InitView, so the success
                // message describes the move as it was started. A null IsLocation counts as not a
                // location and leads to the container-to-container message.
                var isLocation = DestinationStorage.IsLocation ?? false;
                var storageName = DestinationStorage?.FormatStorageName();
                var isContainerLocked = Container.IsLocked;
                
                // Unlike MoveContainerRequest, this request carries the source and destination
                // warehouse ids as well as the two storage ids.
                var result = await BaseClassAggregatedService.HttpApiClientFactory.GetMobileApiAuthorizedClient()
                    .Execute(new MoveContainerBetweenWarehousesRequest(Container.Id, DestinationStorage.Id, Container.WarehouseId, DestinationStorage.WarehouseId));
                
                if (result.Success)
                {
                    BaseClassAggregatedService.AudioService.PlaySuccessAlarmShort();
                    InitView?.Invoke();
                    NotifySuccessMessage(isLocation, storageName, isContainerLocked);
                }
                else
                {
                    BaseClassAggregatedService.AudioService.PlayDangerAlarmShort();
                    BaseClassAggregatedService.ApiErrorProcessingService.ProcessMoveErrorResponse(result.ErrorCode, result.ErrorDataDictionary);
                }
            }
        }
        _isMoveRequestPending = false;
    }
    
    /// <summary>
    /// Chooses one of three messages. Location plus locked container gives the locked message;
    /// location plus unlocked gives the plain location message. Any other destination gives the
    /// container message, with %container% replaced by the storage name, e.g. "Moved into
    /// %container%" becomes "Moved into B-12".
    /// </summary>
    private void NotifySuccessMessage(bool isLocation, string? storageName, bool isContainerLocked)
    {
        if (isLocation)
        {
            //If container is locked, and moving to a location
            if (isContainerLocked)
                BaseClassAggregatedService.NotificationService.Notify(BaseClassAggregatedService.LocalizationService.GetString("move_locked_container_to_location"));
            else
                BaseClassAggregatedService.NotificationService.Notify(BaseClassAggregatedService.LocalizationService.GetString("move_container_to_location_moved"));
        }
        else
            BaseClassAggregatedService.NotificationService.Notify(BaseClassAggregatedService.LocalizationService.GetString("move_container_to_container_moved")
                .Replace("%container%", storageName));
    }
}
