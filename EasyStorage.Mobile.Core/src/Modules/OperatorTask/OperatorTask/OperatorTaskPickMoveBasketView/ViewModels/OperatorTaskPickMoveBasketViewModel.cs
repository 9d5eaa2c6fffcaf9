/*
 * Form of the task that moves a finished pick basket from where it was picked to its destination
 * (dispatch or waiting place). The other move-basket tasks of the group that take the same basket
 * to the same zone are completed together with this one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using EasyStorage.Common.Modules.OperatorTask.OperatorTask;
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;
using EasyStorage.Mobile.Core.Models.Storage;
using EasyStorage.Mobile.Core.Modules.OperatorTask.OperatorTask.OperatorTaskBaseView.ViewModels;
using EasyStorage.Web.Client.Api.Mobile.Modules.OperatorTask.OperatorTask.OperatorTaskMoveView;

namespace EasyStorage.Mobile.Core.Modules.OperatorTask.OperatorTask.OperatorTaskPickMoveBasketView.ViewModels;

public class OperatorTaskPickMoveBasketViewModel : OperatorTaskBaseViewModel
{
    private StorageFullModel _sourceStorage;
    private StorageFullModel _destinationStorage;

    public OperatorTaskPickMoveBasketViewModel(IBaseClassAggregatedService baseClassAggregatedService) : base(baseClassAggregatedService)
    {
    }

    public void InitModel()
    {
        // Nothing to read from the settings for a basket: the view always types the basket's
        // barcode into the source control and restricts the destination control to the task's
        // destination.
    }

    public async Task MoveHandler()
    {
        if (SourceStorage == null || DestinationStorage == null)
        {
            return;
        }

        TaskIsBeingConfirmed = true;

        var response = await BaseClassAggregatedService.HttpApiClientFactory.GetMobileApiAuthorizedClient()
            .Execute(new CompletePickMoveBasketTaskRequest(
                OperatorTaskRowModel.Id,
                OperatorTaskRowModel.OperatorTaskGroupId,
                SourceStorage.Id,
                DestinationStorage.Id,
                GetAdditionalTasksToMove()));

        await HandleTaskCompleteResponse(response);
    }

    private List<AdditionalTaskToMove> GetAdditionalTasksToMove()
    {
        return (OperatorTaskRowModel.AllUserVisibleTasksFromCurrentOperatorTaskGroup ?? new())
            .Where(t => t.OperatorTaskTypeId == OperatorTaskType.PickMoveBasket
                        && t.Id != OperatorTaskRowModel.Id
                        && t.SourceStorageId == SourceStorage.Id
                        && t.DestinationStorageZoneId == OperatorTaskRowModel.DestinationStorageZoneId)
            .Select(t => new AdditionalTaskToMove(t.Id, t.SourceStorageId!.Value))
            .ToList();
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
