/*
 * Opens a stocktake on a storage: the operator scans a location and, on a bulk location, one of its
 * containers, and the stocktake of that storage (an existing one or one not yet created) is opened
 * in the stocktake process form. Opened from the menu without a parameter, or from a task group with
 * the stocktake of an operator task; such a task can be skipped with a reason, and going back leaves
 * the task.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using EasyStorage.Common.Infrastructure.Logger;
using EasyStorage.Common.Modules.Warehouse.Storage;
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;
using EasyStorage.Mobile.Core.Infrastructure.Command;
using EasyStorage.Mobile.Core.Infrastructure.Dialogs.DialogService;
using EasyStorage.Mobile.Core.Models.Storage;
using EasyStorage.Mobile.Core.Modules.OperatorTask.OperatorTask.OperatorTaskStocktakeView.Models;
using EasyStorage.Mobile.Core.Modules.Warehouse.Stocktake.StocktakeProcessView.Models;
using EasyStorage.Mobile.Core.Modules.Warehouse.Stocktake.StocktakeProcessView.ViewModels;
using EasyStorage.Web.Client.Api.Mobile.Modules.OperatorTask.OperatorTask.OperatorTaskStocktakeView;
using EasyStorage.Web.Client.Api.Mobile.Modules.Warehouse.Stocktake.Models;
using EasyStorage.Web.Client.Api.Mobile.Modules.Warehouse.Stocktake.StocktakeProcessView;

namespace EasyStorage.Mobile.Core.Modules.OperatorTask.OperatorTask.OperatorTaskStocktakeView.ViewModels;

public class StocktakeOpenViewModel : ParentBaseViewModel<StocktakeProcessModel>
{
    private StorageFullModel _location;
    private StorageFullModel _container;
    private ICommand _skip;
    /// <summary>
    /// Raised in the result callback of ProcessStocktake, and checked by InitializeView to close
    /// this form.
    /// </summary>
    private bool _operatorTaskStocktakeFinished;

    public StocktakeOpenViewModel(IBaseClassAggregatedService baseClassAggregatedService) : base(baseClassAggregatedService)
    {
    }

    /// <summary>
    /// Holds the stocktake of the operator task (null when opened from the menu) and the bulk
    /// location whose containers are listed.
    /// </summary>
    public StocktakeOpenModel StocktakeOpenModel { get; private set; } = new(null);

    public StorageFullModel Location
    {
        get => _location;
        set => SetProperty(ref _location, value);
    }

    public StorageFullModel Container
    {
        get => _container;
        set => SetProperty(ref _container, value);
    }

    public ICommand Skip => _skip ??= new NonParallelCommandAsync(SkipHandler);

    protected override void PrepareViewModel(StocktakeProcessModel model)
    {
        // Replaces the default model, whose stocktake is null, so the OperatorTaskId read later
        // comes from the passed model. When this method is not called, every operator-task branch
        // below is skipped.
        StocktakeOpenModel = new StocktakeOpenModel(model);
    }

    public override async Task InitializeView()
    {
        // This runs each time the form is shown, so after a finished task stocktake the form
        // closes instead of waiting for a new scan.
        if (_operatorTaskStocktakeFinished)
        {
            await Close();
        }
    }

    public override void SetupPropertyWatchers()
    {
        WatchProperty(nameof(Container), async () =>
        {
            // The watcher acts only on a bulk location with both storages set; on any other
            // location a container change does nothing here.
            if (Location != null && Container != null && IsBulkLocationSelected())
            {
                await ProcessStocktake();
            }
        });
    }

    public bool IsBulkLocationSelected()
    {
        // A null location yields false: the null-conditional hands null to the pattern, and null
        // matches neither storage type.
        return Location?.ZoneStorageTypeInZoneId is StorageTypeInZone.MultipleWithInternalBalance or StorageTypeInZone.MultipleWithExternalBalance;
    }

    /// <summary>
    /// Opens the stocktake of the scanned storage: the location, or on a bulk location the chosen
    /// container.
    /// </summary>
    public async Task ProcessStocktake()
    {
        if (Location == null)
        {
            return;
        }

        var isBulkLocation = IsBulkLocationSelected();
        // On a bulk location the location alone is not enough, so the method waits for the
        // container, and the Container watcher then calls it again.
        if (isBulkLocation && Container == null)
        {
            return;
        }

        // The container id is sent only for a bulk location, so a container left over from an
        // earlier scan is ignored on other locations.
        var result = await BaseClassAggregatedService.HttpApiClientFactory.GetMobileApiAuthorizedClient()
            .Execute(new GetExistingOrNotYetCreatedStocktakeModelByStorageRequest
            {
                LocationId = Location.Id,
                ContainerId = isBulkLocation ? Container.Id : null
            });

        // A successful call that carries no data is reported as an error as well, using the call's
        // error code.
        if (!result.Success || result.ResponseData == null)
        {
            BaseClassAggregatedService.ApiErrorProcessingService.ProcessErrorResponse(result.ErrorCode);
            return;
        }

        var stocktakeProcessModel = CreateStocktakeProcessModel(result.ResponseData);

        await ShowViewModel<StocktakeProcessViewModel, StocktakeProcessModel, StocktakeProcessResultModel>(stocktakeProcessModel, stocktakeProcessResult =>
        {
            // A finished stocktake of an operator task closes this form when it is shown again, so
            // the operator is back in the task group.
            _operatorTaskStocktakeFinished = stocktakeProcessResult?.IsTaskCompleted == true && StocktakeOpenModel.StocktakeProcessModel?.OperatorTaskId != null;

            // The scanned storages are cleared, so the form does not open the same stocktake again
            // when it is shown again.
            Container = null;
            Location = null;
        });
    }

    /// <summary>
    /// Copies the server's stocktake into the model of the process form. The server's task id wins;
    /// when it has none, this form's task id is used, so a stocktake opened from a task stays tied
    /// to it. A null product list becomes an empty list.
    /// </summary>
    private StocktakeProcessModel CreateStocktakeProcessModel(GetStocktakeModel stocktake)
    {
        return new StocktakeProcessModel
        {
            StocktakeId = stocktake.StocktakeId,
            LocationId = stocktake.LocationId,
            ContainerId = stocktake.ContainerId,
            ContainerName = stocktake.ContainerName,
            CreationTime = stocktake.CreationTime,
            LocationCode = stocktake.LocationCode,
            OwnerId = stocktake.OwnerId,
            StorageTypeInZoneId = stocktake.StorageTypeInZoneId,
            OperatorTaskId = stocktake.OperatorTaskId ?? StocktakeOpenModel.StocktakeProcessModel?.OperatorTaskId,
            ProductsRequested = stocktake.ProductsRequested?.Select(p => new StocktakeProcessModel.StocktakeProductRequested
            {
                ProductId = p.ProductId
            }).ToList() ?? []
        };
    }

    #region Operator task

    private async Task SkipHandler()
    {
        var task = StocktakeOpenModel.StocktakeProcessModel;
        // Skipping needs an operator task, so when the form was opened without one the command
        // does nothing.
        if (task?.OperatorTaskId == null)
        {
            return;
        }

        var getSkipReasonsResult = await BaseClassAggregatedService.HttpApiClientFactory.GetMobileApiAuthorizedClient()
            .Execute(new GetStocktakeTaskSkipReasonsRequest());

        // A failed call, or one with no reason list, shows the error and opens no dialog.
        if (!getSkipReasonsResult.Success || getSkipReasonsResult.ResponseData?.SkipReasons == null)
        {
            BaseClassAggregatedService.ApiErrorProcessingService.ProcessErrorResponse(getSkipReasonsResult.ErrorCode);
            return;
        }

        var skipReasons = getSkipReasonsResult.ResponseData.SkipReasons;

        using var dialog = await BaseClassAggregatedService.DialogService.CreateDialogWithSingleSelectCancel(
            "StocktakeTaskSkipReasonsDialog",
            skipReasons.Select(r => r.Description).ToList(),
            async (_, selectedDescription) =>
            {
                // The picked text is mapped back to its reason by description, so if two reasons
                // share a description the first one is used.
                var skipReason = skipReasons.First(r => r.Description == selectedDescription);
                await SkipStocktakeOnLocation(task, skipReason.Id);
            },
            _ =>
            {
                // Cancelling only notifies the operator; the task is neither skipped nor left.
                BaseClassAggregatedService.NotificationService.Notify(BaseClassAggregatedService.LocalizationService.GetString("global_operation_canceled"));
                return Task.CompletedTask;
            },
            new DialogOptionsModel
            {
                Title = BaseClassAggregatedService.LocalizationService.GetString("operator_task_skip_reason_dialog_title")
            });

        // Show yields a task whose result is itself a task. Awaiting both waits for the selection
        // handling to finish before the using block disposes the dialog.
        await await dialog.Show();
    }

    private async Task SkipStocktakeOnLocation(StocktakeProcessModel task, int skipReasonId)
    {
        // The skip sends the location, the container (which may be null), the current user's id,
        // the task id and the reason picked in the dialog.
        var result = await BaseClassAggregatedService.HttpApiClientFactory.GetMobileApiAuthorizedClient()
            .Execute(new SkipStocktakeOnLocationRequest(
                task.LocationId,
                task.ContainerId,
                BaseClassAggregatedService.GlobalStateService.UserData.Id,
                task.OperatorTaskId!.Value,
                skipReasonId));

        // The form closes only when both the call and the server's own Success flag are true.
        // Otherwise it stays open and the call's error code is processed.
        if (result.Success && result.ResponseData?.Success == true)
        {
            await Close();
            return;
        }

        BaseClassAggregatedService.ApiErrorProcessingService.ProcessErrorResponse(result.ErrorCode);
    }

    public async Task OnOperatorTaskBackPressed(Action backPressedActivityImpl)
    {
        try
        {
            var operatorTaskId = StocktakeOpenModel.StocktakeProcessModel?.OperatorTaskId;
            // A form opened without a task sends no leave request and goes straight back. The
            // answer of the leave request is not read.
            if (operatorTaskId != null)
                await BaseClassAggregatedService.HttpApiClientFactory.GetMobileApiAuthorizedClient().Execute(new LeaveOperatorTaskStocktakeRequest(operatorTaskId.Value));

            // This runs after the leave request, so if that request throws, the back action is
            // skipped and the exception is only logged.
            backPressedActivityImpl();
        }
        catch (Exception ex)
        {
            BaseClassAggregatedService.LoggerService.CreateEvent($"On Back pressed exception").AddException(ex).LogError();
        }
    }

    #endregion
}
