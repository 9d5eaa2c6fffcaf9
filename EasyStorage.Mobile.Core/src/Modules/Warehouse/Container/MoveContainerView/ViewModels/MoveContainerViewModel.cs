/*
 * Moves a container into another storage, identified only by container and destination ids.
 * MoveHandler ignores repeat triggers while a request is pending and does nothing unless both
 * storages are set. It sends MoveContainerRequest. On success it plays a sound, invokes InitView
 * and shows a message based on destination type and lock state. On failure it plays a danger sound
 * and hands the error code and data to ApiErrorProcessingService.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;
using EasyStorage.Mobile.Core.Models.Storage;
using EasyStorage.Web.Client.Api.Mobile.Modules.Warehouse.Container.MoveContainerView;
using MvvmCross.Commands;

namespace EasyStorage.Mobile.Core.Modules.Warehouse.Container.MoveContainerView.ViewModels;

public class MoveContainerViewModel : BaseViewModel
{
    /// <summary>
    /// Set for the whole MoveHandler run, so a second Move during the awaited request returns
    /// immediately.
    /// </summary>
    private bool _isMoveRequestPending;

    public MoveContainerViewModel(IBaseClassAggregatedService baseClassAggregatedService)
        : base(baseClassAggregatedService)
    {
    }

    public override Task InitializeViewObsoleteInFuture(bool isAlreadyInitialized)
    {
        FormValidatorAutomaticFormSubmission = true;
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
    /// Besides the pending guard, a missing container or destination leaves only the keyboard
    /// hidden. No owner check is made here.
    /// </summary>
    public async Task MoveHandler()
    {
        if (_isMoveRequestPending)
            return;
        _isMoveRequestPending = true;
        BaseClassAggregatedService.KeyboardService.HideKeyboard();

        if (DestinationStorage != null && Container != null)
        {
            // A null IsLocation counts as false, which leads to the container-to-container
            // message.
            var isLocation = DestinationStorage.IsLocation.HasValue && (bool)DestinationStorage.IsLocation;
            var storageName = DestinationStorage?.FormatStorageName();
            // Captured before the request and InitView, so the message reflects the move as it was
            // started.
            var isContainerLocked = Container.IsLocked;

            var result = await BaseClassAggregatedService.HttpApiClientFactory.GetMobileApiAuthorizedClient()
                .Execute(new MoveContainerRequest(Container.Id, DestinationStorage.Id));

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

        _isMoveRequestPending = false;
    }

    /// <summary>
    /// Location plus locked container gives the locked message; location plus unlocked gives the
    /// location message. Otherwise %container% in the container message is replaced by the
    /// formatted storage name.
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
