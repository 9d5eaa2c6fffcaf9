/*
 * Common part of the forms that carry out one operator task (pick, putaway, replenishment, moving
 * a pick basket or a whole container). The task row chosen in the task group is the parameter.
 * The base skips the task with a reason chosen by the operator, leaves the task when the operator
 * goes back, and reports a completed task to the task group before closing the form.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using EasyStorage.Common.Infrastructure.HttpClient;
using EasyStorage.Common.Infrastructure.Logger;
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;
using EasyStorage.Mobile.Core.Infrastructure.Command;
using EasyStorage.Mobile.Core.Infrastructure.Dialogs.DialogService;
using EasyStorage.Mobile.Core.Models.Messenger.OperatorTasks.TaskCompleted;
using EasyStorage.Mobile.Core.Models.OperatorTasks;
using EasyStorage.Web.Client.Api.Mobile.Modules.OperatorTask.OperatorTask.OperatorTaskBaseView;
using EasyStorage.Web.Client.Api.Mobile.Modules.OperatorTask.OperatorTaskGroup.OperatorTaskGroupsView;

namespace EasyStorage.Mobile.Core.Modules.OperatorTask.OperatorTask.OperatorTaskBaseView.ViewModels;

public abstract class OperatorTaskBaseViewModel : BaseViewModel<OperatorTaskListRowModel>
{
    private OperatorTaskListRowModel _operatorTaskRowModel;
    private ICommand _skip;

    protected OperatorTaskBaseViewModel(IBaseClassAggregatedService baseClassAggregatedService) : base(baseClassAggregatedService)
    {
    }

    public OperatorTaskListRowModel OperatorTaskRowModel
    {
        get => _operatorTaskRowModel;
        protected set => SetProperty(ref _operatorTaskRowModel, value);
    }

    /// <summary>
    /// Set while the completion of the task is being sent, so going back does not leave a task
    /// that is being completed.
    /// </summary>
    protected bool TaskIsBeingConfirmed { get; set; }

    public ICommand Skip => _skip ??= new NonParallelCommandAsync(SkipHandlerInternal);

    protected override void PrepareViewModel(OperatorTaskListRowModel task)
    {
        OperatorTaskRowModel = task;
    }

    /// <summary>
    /// Starts the task for the user; a task that can't be started closes its form.
    /// </summary>
    public override async Task InitializeView()
    {
        var result = await BaseClassAggregatedService.HttpApiClientFactory.GetMobileApiAuthorizedClient().Execute(new StartTaskRequest()
        {
            OperatorTaskId = OperatorTaskRowModel.Id,
            UserId = BaseClassAggregatedService.GlobalStateService.UserData.Id
        });
        if (!result.Success)
        {
            BaseClassAggregatedService.ApiErrorProcessingService.ProcessErrorResponse(result.ErrorCode);
            await Close();
        }
    }

    #region Skip

    /// <summary>
    /// Asks the server for the skip reasons of the task's type and lets the operator choose one.
    /// </summary>
    protected virtual async Task SkipHandlerInternal()
    {
        var getSkipReasonsResult = await BaseClassAggregatedService.HttpApiClientFactory.GetMobileApiAuthorizedClient()
            .Execute(new GetSkipReasonsRequest(OperatorTaskRowModel.OperatorTaskTypeId));

        if (!getSkipReasonsResult.Success || getSkipReasonsResult.ResponseData?.SkipReasons == null)
        {
            BaseClassAggregatedService.ApiErrorProcessingService.ProcessErrorResponse(getSkipReasonsResult.ErrorCode);
            return;
        }

        var skipReasons = getSkipReasonsResult.ResponseData.SkipReasons;

        using var dialog = await BaseClassAggregatedService.DialogService.CreateDialogWithSingleSelectCancel(
            "OperatorTaskSkipReasonsDialog",
            skipReasons.Select(r => r.Description).ToList(),
            async (_, selectedDescription) =>
            {
                var skipReason = skipReasons.First(r => r.Description == selectedDescription);
                await SkipWithReason(skipReason.Id);
            },
            _ =>
            {
                BaseClassAggregatedService.NotificationService.Notify(BaseClassAggregatedService.LocalizationService.GetString("global_operation_canceled"));
                return Task.CompletedTask;
            },
            new DialogOptionsModel
            {
                Title = BaseClassAggregatedService.LocalizationService.GetString("operator_task_skip_reason_dialog_title")
            });

        await await dialog.Show();
    }

    protected async Task SkipWithReason(int skipReasonId)
    {
        var skipTaskResult = await BaseClassAggregatedService.HttpApiClientFactory.GetMobileApiAuthorizedClient()
            .Execute(new SkipTaskRequest(
                BaseClassAggregatedService.GlobalStateService.UserData.Id,
                OperatorTaskRowModel.Id,
                OperatorTaskRowModel.IsLastPickTaskFromGroupForUser,
                OperatorTaskRowModel.IsLastTaskFromGroup,
                skipReasonId,
                null));

        if (!skipTaskResult.Success)
        {
            BaseClassAggregatedService.ApiErrorProcessingService.ProcessErrorResponse(skipTaskResult.ErrorCode);
            return;
        }

        await OnSuccessfullyTaskSkipped(skipTaskResult.ResponseData);
    }

    /// <summary>
    /// Runs after the server has accepted the skip. The forms that follow up on a skip do so here
    /// and then call the base, which closes the form.
    /// </summary>
    protected virtual async Task OnSuccessfullyTaskSkipped(SkipTaskResponse skipTaskResponse)
    {
        await Close();
    }

    #endregion

    #region Completion

    protected virtual void RaiseTaskFinishedEvent()
    {
        BaseClassAggregatedService.Messenger.Publish(new OperatorTaskHasBeenCompleted(this, OperatorTaskRowModel.OperatorTaskTypeId));
    }

    /// <summary>
    /// Reports the completed task to the task group and closes the form, or shows the server's
    /// error and lets the operator try again.
    /// </summary>
    protected async Task HandleTaskCompleteResponse<TResponse>(HttpResult<TResponse> result)
    {
        if (result.Success)
        {
            RaiseTaskFinishedEvent();
            await Close();
            return;
        }

        TaskIsBeingConfirmed = false;
        BaseClassAggregatedService.ApiErrorProcessingService.ProcessErrorResponse(result.ErrorCode);
    }

    #endregion

    public virtual async Task OnBackPressed(Action activityImplementation)
    {
        try
        {
            if (TaskIsBeingConfirmed == false)
                await BaseClassAggregatedService.HttpApiClientFactory.GetMobileApiAuthorizedClient().Execute(new LeaveOperatorTaskRequest(OperatorTaskRowModel.Id));

            activityImplementation();
        }
        catch (Exception ex)
        {
            BaseClassAggregatedService.LoggerService.CreateEvent($"On Back pressed exception").AddException(ex).LogError();
        }
    }
}
