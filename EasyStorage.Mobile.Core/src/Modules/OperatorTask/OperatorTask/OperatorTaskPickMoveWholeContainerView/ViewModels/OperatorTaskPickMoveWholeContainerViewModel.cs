/*
 * Form of the pick task that takes a whole container from its location to the destination instead
 * of picking its products one by one. A skipped task is created again by the server, and the new
 * task is started from the task group.
 */
using System;
using System.Threading.Tasks;
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;
using EasyStorage.Mobile.Core.Models.Messenger.OperatorTasks;
using EasyStorage.Mobile.Core.Models.Storage;
using EasyStorage.Mobile.Core.Modules.OperatorTask.OperatorTask.OperatorTaskBaseView.ViewModels;
using EasyStorage.Web.Client.Api.Mobile.Modules.OperatorTask.OperatorTask.OperatorTaskBaseView;
using EasyStorage.Web.Client.Api.Mobile.Modules.OperatorTask.OperatorTask.OperatorTaskMoveView;

namespace EasyStorage.Mobile.Core.Modules.OperatorTask.OperatorTask.OperatorTaskPickMoveWholeContainerView.ViewModels;

/// <summary>
/// Confirms a whole-container pick with one request that sends both scanned storages along with the
/// task's product, unit and quantity. After a successful skip, it asks the server to create the
/// task again.
/// </summary>
public class OperatorTaskPickMoveWholeContainerViewModel : OperatorTaskBaseViewModel
{
    private StorageFullModel _sourceStorage;
    private StorageFullModel _destinationStorage;
    /// <summary>
    /// InitModel copies this from the tenant pick settings, so it stays false until InitModel has
    /// run.
    /// </summary>
    private bool _autoFillSourceStorage;

    public OperatorTaskPickMoveWholeContainerViewModel(IBaseClassAggregatedService baseClassAggregatedService) : base(baseClassAggregatedService)
    {
    }

    public void InitModel()
    {
        AutoFillSourceStorage = BaseClassAggregatedService.GlobalStateService.ServerSideTenantSettings.PickSettings.AutoFillSourceStorageInPickWholeContainerTask;
    }

    public async Task MoveHandler()
    {
        // Both storages must be scanned; otherwise the handler returns with no request and without
        // marking the task as being confirmed.
        if (SourceStorage == null || DestinationStorage == null)
        {
            return;
        }

        TaskIsBeingConfirmed = true;

        // A missing product or unit id is sent as the default value of its type rather than
        // throwing. The response then goes through the completion handling inherited from the base
        // class.
        var response = await BaseClassAggregatedService.HttpApiClientFactory.GetMobileApiAuthorizedClient()
            .Execute(new CompletePickMoveWholeContainerTaskRequest(
                OperatorTaskRowModel.Id,
                OperatorTaskRowModel.OperatorTaskGroupId,
                SourceStorage.Id,
                DestinationStorage.Id,
                OperatorTaskRowModel.ProductId.GetValueOrDefault(),
                OperatorTaskRowModel.ProductMeasurementUnitId.GetValueOrDefault(),
                OperatorTaskRowModel.Quantity));

        await HandleTaskCompleteResponse(response);
    }

    protected override async Task OnSuccessfullyTaskSkipped(SkipTaskResponse skipTaskResponse)
    {
        // The recreate step runs only when the skip itself succeeded. The base handling at the end
        // runs in every case, whatever the skip or recreate result was.
        if (skipTaskResponse?.Success == true)
        {
            var response = await BaseClassAggregatedService.HttpApiClientFactory.GetMobileApiAuthorizedClient()
                .Execute(new RecreateMoveWholeContainerTaskRequest(OperatorTaskRowModel.Id));

            if (response.Success)
            {
                // A successful answer with no new task id publishes nothing; when an id comes
                // back, the group is told to start that task.
                if (response.ResponseData?.CreatedTaskId != null)
                {
                    BaseClassAggregatedService.Messenger.Publish(new OperatorTaskInGroupHasBeenCreatedAndShouldBeStarted(this, (Guid)response.ResponseData.CreatedTaskId));
                }
            }
            else
            {
                // An error from the recreate request is reported, but the skip still goes on to
                // the base handling below.
                BaseClassAggregatedService.ApiErrorProcessingService.ProcessErrorResponse(response.ErrorCode);
            }
        }

        await base.OnSuccessfullyTaskSkipped(skipTaskResponse);
    }

    public bool AutoFillSourceStorage
    {
        get => _autoFillSourceStorage;
        set => SetProperty(ref _autoFillSourceStorage, value);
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
}
