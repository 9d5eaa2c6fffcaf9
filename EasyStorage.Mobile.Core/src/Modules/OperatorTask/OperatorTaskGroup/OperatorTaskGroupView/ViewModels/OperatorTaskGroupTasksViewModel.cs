/*
 * Opens the task form for one task in an operator task group and decides which task, if any,
 * should follow when the user returns to the group list. Messenger subscriptions record the last
 * completed task, a newly created task waiting to start, and a back-to-list request in fields.
 * HandleNextTaskAction later consumes these to pick and start the next task or close the group.
 * Every start goes through StartTaskAndShowTaskForm, which fills the row model with context from
 * the parent view model's task list and group model. It then shows the view model that matches the
 * task type.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using EasyStorage.Common.Infrastructure.Exceptions;
using EasyStorage.Common.Infrastructure.HttpClient;
using EasyStorage.Common.Infrastructure.Results;
using EasyStorage.Common.Modules.OperatorTask.OperatorTask;
using EasyStorage.Common.Modules.OperatorTask.OperatorTaskGroup;
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;
using EasyStorage.Mobile.Core.Infrastructure.Dialogs.DialogService;
using EasyStorage.Mobile.Core.Infrastructure.Extensions;
using EasyStorage.Mobile.Core.Modules.OperatorTask.OperatorTask.OperatorTaskPickMoveBasketView.ViewModels;
using EasyStorage.Mobile.Core.Modules.OperatorTask.OperatorTask.OperatorTaskPickMoveWholeContainerView.ViewModels;
using EasyStorage.Mobile.Core.Modules.OperatorTask.OperatorTask.OperatorTaskPickView.ViewModels;
using EasyStorage.Mobile.Core.Modules.OperatorTask.OperatorTask.OperatorTaskPutawayView.ViewModels;
using EasyStorage.Mobile.Core.Modules.OperatorTask.OperatorTask.OperatorTaskReplenishmentView.ViewModels;
using EasyStorage.Mobile.Core.Modules.OperatorTask.OperatorTask.OperatorTaskStocktakeView.ViewModels;
using EasyStorage.Mobile.Core.Modules.Warehouse.Stocktake.StocktakeProcessView.Models;
using EasyStorage.Mobile.Core.Models.Messenger.OperatorTasks;
using EasyStorage.Mobile.Core.Models.Messenger.OperatorTasks.TaskCompleted;
using EasyStorage.Mobile.Core.Models.OperatorTasks;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;
using EasyStorage.Web.Client.Api.Mobile.Modules.OperatorTask.OperatorTask.Models;
using EasyStorage.Web.Client.Api.Mobile.Modules.OperatorTask.OperatorTask.OperatorTaskStocktakeView;
using EasyStorage.Web.Client.Api.Mobile.Modules.Warehouse.Stocktake.Models;

namespace EasyStorage.Mobile.Core.Modules.OperatorTask.OperatorTaskGroup.OperatorTaskGroupView.ViewModels
{
  /// <summary>
  /// Child of the group main view model; reads the task list, filter and group model from
  /// ParentViewModel.
  /// </summary>
  public class OperatorTaskGroupTasksViewModel : ChildBaseViewModel<OperatorTaskGroupMainViewModel>, IDisposable
  {
    /// <summary>
    /// Read once in InitializeView and used by the basket-move checks in HandleNextTaskAction and
    /// StartNextTaskThatIsWaitingToBeStarted.
    /// </summary>
    private bool _movePickBasketToDispatchZoneAutomaticallyAfterFinish;
    /// <summary>
    /// Static, so the lock and the flag below are shared by every instance, and only one task form
    /// can be opening at a time across the whole app.
    /// </summary>
    private static readonly object OpeningTaskInProgressLock = new object();
    private static bool _openingTaskInProgress;
    /// <summary>
    /// Set by the messenger when a task is created and should start;
    /// StartNextTaskThatIsWaitingToBeStarted starts it and then resets this to null.
    /// </summary>
    private OperatorTaskInGroupHasBeenCreatedAndShouldBeStarted _operatorTaskInGroupHasBeenCreatedAndShouldBeStarted;
    /// <summary>
    /// Non-null from the time a back-to-list request arrives until IsBeingClosed consumes it.
    /// </summary>
    private BackToTasksGroupListRequest _backToTasksGroupListRequest;
    private MvxSubscriptionToken _taskHasBeenCompletedSubscription;
    private MvxSubscriptionToken _anyTaskHasBeenCreatedSubscription;
    private MvxSubscriptionToken _backToTasksGroupListRequestSubscription;
    private MvxSubscriptionToken _assignTasksOperationCompletedToken;
    private ICommand _operatorTaskSelected;
    private ICommand _clearFilter;

    /// <summary>
    /// The latest completion event, overwritten on each new one; drives the previous-storage and
    /// previous-product flags and the next-task choice.
    /// </summary>
    public OperatorTaskHasBeenCompleted LastCompletedTaskInTasksGroupEvent { get; set; }

    public OperatorTaskGroupTasksViewModel(IBaseClassAggregatedService baseClassAggregatedService)
      : base(baseClassAggregatedService)
    {
    }

    public override Task InitializeView()
    {
      // Copies the tenant pick setting into a field; it must run before HandleNextTaskAction for
      // the setting to take effect.
      this._movePickBasketToDispatchZoneAutomaticallyAfterFinish = this.BaseClassAggregatedService.GlobalStateService.ServerSideTenantSettings.PickSettings.PickMovePickBasketToDispatchZoneAutomaticallyAfterFinish;
      return Task.CompletedTask;
    }

    /// <summary>
    /// These subscriptions only record the event in a field; nothing acts on it until
    /// HandleNextTaskAction or IsBeingClosed runs.
    /// </summary>
    public override void ConfigureGlobalSubscriptions()
    {
      this._taskHasBeenCompletedSubscription = this.BaseClassAggregatedService.Messenger.Subscribe<OperatorTaskHasBeenCompleted>(e => this.LastCompletedTaskInTasksGroupEvent = e, MvxReference.Weak, null, false);
      this._anyTaskHasBeenCreatedSubscription = this.BaseClassAggregatedService.Messenger.Subscribe<OperatorTaskInGroupHasBeenCreatedAndShouldBeStarted>(e => this._operatorTaskInGroupHasBeenCreatedAndShouldBeStarted = e, MvxReference.Weak, null, false);
      this._backToTasksGroupListRequestSubscription = this.BaseClassAggregatedService.Messenger.Subscribe<BackToTasksGroupListRequest>(e => this._backToTasksGroupListRequest = e, MvxReference.Weak, null, false);
    }

    public override void DisposeGlobalSubscriptions()
    {
      this._taskHasBeenCompletedSubscription.DisposeIfNotNull();
      this._anyTaskHasBeenCreatedSubscription.DisposeIfNotNull();
      this._backToTasksGroupListRequestSubscription.DisposeIfNotNull();
    }

    public override void ConfigureSubscriptions()
    {
      // When an assign-tasks operation completes, the parent reloads its task list.
      this._assignTasksOperationCompletedToken = this.BaseClassAggregatedService.Messenger.Subscribe<AssignTasksOperationCompletedRequest>(async _ => await this.ParentViewModel.GetOperatorTasks(true, true), MvxReference.Weak, null, false);
    }

    public override void DisposeSubscriptions()
    {
      this._assignTasksOperationCompletedToken.DisposeIfNotNull();
    }

    /// <summary>
    /// Handler of OperatorTaskSelected; nothing opens while no user data is loaded.
    /// </summary>
    private async Task OpenOperatorTask(OperatorTaskListRowModel operatorTask)
    {
      if (this.BaseClassAggregatedService.GlobalStateService?.UserData == null)
        return;
      await this.StartTaskAndShowTaskForm(operatorTask);
    }

    /// <summary>
    /// Returns true once per back-to-list request and clears it, so a second call without a new
    /// request returns false.
    /// </summary>
    public async Task<bool> IsBeingClosed()
    {
      if (this._backToTasksGroupListRequest != null)
      {
        this._backToTasksGroupListRequest = null;
        return await Task.FromResult<bool>(true);
      }
      return await Task.FromResult<bool>(false);
    }

    /// <summary>
    /// The flag is checked and set inside the lock, so a second call that arrives while a form is
    /// still opening returns without doing anything. This includes a call made from inside this
    /// one, such as from the stocktake error path.
    /// </summary>
    public async Task StartTaskAndShowTaskForm(OperatorTaskListRowModel task)
    {
      if (task == null)
        return;
      lock (OperatorTaskGroupTasksViewModel.OpeningTaskInProgressLock)
      {
        if (OperatorTaskGroupTasksViewModel._openingTaskInProgress)
          return;
        OperatorTaskGroupTasksViewModel._openingTaskInProgress = true;
      }
      try
      {
        // The index is taken in the full visible list and passed on as the position from which the
        // next task is looked up.
        task.IsNextSourceStorageTheSame = this.IsNextTaskFromTheSameStorage(task.SourceStorageBarcode, task.OperatorTaskGroupId, this.ParentViewModel.OperatorTasks.IndexOf(task));
        task.IsPreviousSourceStorageTheSame = this.IsPreviousTaskFromTheSameStorage(task.SourceStorageBarcode, task.OperatorTaskTypeId);
        task.IsPreviousProductTheSame = this.IsPreviousTaskTheSameProduct(task.ProductId);
        // Uses the group's total task count, while the two "ForUser" flags below count only the
        // tasks in the parent's visible list.
        task.IsLastTaskFromGroup = this.ParentViewModel.TaskGroupModel.CountOfOperatorTasks == 1;
        task.CountOfOperatorTasks = this.ParentViewModel.TaskGroupModel.CountOfOperatorTasks;
        // True when exactly one Pick task is left in the visible list, so the Pick form knows it
        // is handling the last one.
        task.IsLastPickTaskFromGroupForUser = this.ParentViewModel.OperatorTasks.Count(t => t.OperatorTaskTypeId == OperatorTaskType.Pick) == 1;
        task.IsLastTaskFromGroupForUser = this.ParentViewModel.OperatorTasks.Count == 1;
        // Types without a case here get only the flags above and no form.
        switch (task.OperatorTaskTypeId)
        {
          case OperatorTaskType.PickMoveWholeContainer:
            task.SaleStateId = this.ParentViewModel.TaskGroupModel.SaleStateId;
            task.SaleStateText = this.ParentViewModel.TaskGroupModel.SaleStateText;
            task.SaleStateColor = this.ParentViewModel.TaskGroupModel.SaleStateColor;
            task.OperatorTaskGroupStateText = this.ParentViewModel.TaskGroupModel.OperatorTaskGroupStatusText;
            task.OperatorTaskGroupStateColor = this.ParentViewModel.TaskGroupModel.OperatorTaskGroupStatusColor;
            task.ShowOperatorTaskGroupState = this.ParentViewModel.TaskGroupModel.IsOperatorTaskGroupStatus;
            task.ShowSaleState = this.ParentViewModel.TaskGroupModel.IsOperatorTaskGroupIsPickType;
            task.OperatorTaskGroupDescription = this.ParentViewModel.TaskGroupModel.Description;
            await this.ShowViewModel<OperatorTaskPickMoveWholeContainerViewModel, OperatorTaskListRowModel>(task);
            break;
          case OperatorTaskType.Stocktake:
            await this.ShowStocktakeProcessView(task);
            break;
          case OperatorTaskType.Putaway:
            await this.ShowViewModel<OperatorTaskPutawayViewModel, OperatorTaskListRowModel>(task);
            break;
          case OperatorTaskType.Pick:
            task.SaleStateId = this.ParentViewModel.TaskGroupModel.SaleStateId;
            task.SaleStateText = this.ParentViewModel.TaskGroupModel.SaleStateText;
            task.SaleStateColor = this.ParentViewModel.TaskGroupModel.SaleStateColor;
            task.OperatorTaskGroupMultiPickTypeId = this.ParentViewModel.TaskGroupModel.OperatorTaskGroupMultiPickTypeId;
            // Passes the filter of the parent's group request on to the Pick form.
            task.TasksFromGroupFilter = this.ParentViewModel.GetTasksByGroupRequest(true).Filter;
            // Gives the form a snapshot of every visible task in the group, wrapped as
            // UserVisibleTask.
            task.AllUserVisibleTasksFromCurrentOperatorTaskGroup = this.ParentViewModel.OperatorTasks.Select(t => new UserVisibleTask(t)).ToList();
            await this.ShowViewModel<OperatorTaskPickViewModel, OperatorTaskListRowModel>(task);
            break;
          case OperatorTaskType.PickMoveBasket:
            task.SaleStateId = this.ParentViewModel.TaskGroupModel.SaleStateId;
            task.SaleStateText = this.ParentViewModel.TaskGroupModel.SaleStateText;
            task.SaleStateColor = this.ParentViewModel.TaskGroupModel.SaleStateColor;
            task.OperatorTaskGroupStateText = this.ParentViewModel.TaskGroupModel.OperatorTaskGroupStatusText;
            task.OperatorTaskGroupStateColor = this.ParentViewModel.TaskGroupModel.OperatorTaskGroupStatusColor;
            task.ShowOperatorTaskGroupState = this.ParentViewModel.TaskGroupModel.IsOperatorTaskGroupStatus;
            task.ShowSaleState = this.ParentViewModel.TaskGroupModel.IsOperatorTaskGroupIsPickType;
            task.OperatorTaskGroupDescription = this.ParentViewModel.TaskGroupModel.Description;
            task.AllUserVisibleTasksFromCurrentOperatorTaskGroup = this.ParentViewModel.OperatorTasks.Select(t => new UserVisibleTask(t)).ToList();
            task.OperatorTaskGroupMultiPickTypeId = this.ParentViewModel.TaskGroupModel.OperatorTaskGroupMultiPickTypeId;
            await this.ShowViewModel<OperatorTaskPickMoveBasketViewModel, OperatorTaskListRowModel>(task);
            break;
          case OperatorTaskType.Replenishment:
            await this.ShowViewModel<OperatorTaskProductReplenishmentViewModel, OperatorTaskListRowModel>(task);
            break;
        }
      }
      finally
      {
        // Runs even when showing the form throws, so a failure cannot leave later openings
        // blocked.
        lock (OperatorTaskGroupTasksViewModel.OpeningTaskInProgressLock)
        {
          if (OperatorTaskGroupTasksViewModel._openingTaskInProgress)
            OperatorTaskGroupTasksViewModel._openingTaskInProgress = false;
        }
      }
    }

    /// <summary>
    /// Looks up the task after the given index among tasks of the same group. For example, index 0
    /// looks at the second row; if there is no such row, the result is false, or true only when the
    /// barcode passed in is null.
    /// </summary>
    private bool IsNextTaskFromTheSameStorage(
      string sourceStorageBarcode,
      Guid operatorTaskGroupId,
      int taskIndex)
    {
      OperatorTaskListRowModel listRowModel = this.ParentViewModel.OperatorTasks.Where(x => x.OperatorTaskGroupId == operatorTaskGroupId).Skip(taskIndex + 1).FirstOrDefault();
      return listRowModel?.SourceStorageBarcode == sourceStorageBarcode;
    }

    /// <summary>
    /// Only a Pick or Replenishment completion can match, and only when the last completion event
    /// is of the same type as the task.
    /// </summary>
    private bool IsPreviousTaskFromTheSameStorage(
      string sourceStorageBarcode,
      OperatorTaskType taskType)
    {
      OperatorTaskHasBeenCompleted taskHasBeenCompleted;
      switch (taskType)
      {
        case OperatorTaskType.Pick:
          taskHasBeenCompleted = this.LastCompletedTaskInTasksGroupEvent as OperatorTaskPickHasBeenCompleted;
          break;
        case OperatorTaskType.Replenishment:
          taskHasBeenCompleted = this.LastCompletedTaskInTasksGroupEvent as OperatorTaskReplenishmentHasBeenCompleted;
          break;
        default:
          taskHasBeenCompleted = null;
          break;
      }
      // A null event compares as null, so it matches only a null barcode.
      return taskHasBeenCompleted?.SourceStorageBarcode == sourceStorageBarcode;
    }

    /// <summary>
    /// True only when the task has a product and the last completion was a Pick of that same
    /// product.
    /// </summary>
    private bool IsPreviousTaskTheSameProduct(Guid? productId)
    {
      return productId.HasValue && this.LastCompletedTaskInTasksGroupEvent is OperatorTaskPickHasBeenCompleted taskInTasksGroupEvent && taskInTasksGroupEvent.ProductId == productId;
    }

    /// <summary>
    /// A stocktake task without a stocktake id opens nothing.
    /// </summary>
    private async Task ShowStocktakeProcessView(OperatorTaskListRowModel task)
    {
      if (!task.StocktakeId.HasValue)
        return;
      // Loads the stocktake from the mobile API and builds the model for the stocktake process
      // view from the response.
      HttpResult<GetStocktakeModel> response = await this.BaseClassAggregatedService.HttpApiClientFactory.GetMobileApiAuthorizedClient().Execute<GetStocktakeModel>(new GetStocktakeByIdRequest()
      {
        StocktakeId = task.StocktakeId.Value
      });
      // Both a successful response and a stocktake id in the data are required; otherwise the
      // error path below is taken.
      if (response.Success && response.ResponseData?.StocktakeId.HasValue == true)
      {
        StocktakeProcessModel parameter = new StocktakeProcessModel();
        parameter.StocktakeId = response.ResponseData.StocktakeId.Value;
        parameter.ContainerId = response.ResponseData.ContainerId;
        parameter.ContainerName = response.ResponseData.ContainerName;
        parameter.CreationTime = response.ResponseData.CreationTime;
        parameter.LocationCode = response.ResponseData.LocationCode;
        parameter.LocationId = response.ResponseData.LocationId;
        parameter.OwnerId = response.ResponseData.OwnerId;
        parameter.StorageTypeInZoneId = response.ResponseData.StorageTypeInZoneId;
        parameter.OperatorTaskId = task.Id;
        // Only the product ids of the requested products are carried over.
        parameter.ProductsRequested = response.ResponseData.ProductsRequested.Select(p => new StocktakeProcessModel.StocktakeProductRequested()
        {
          ProductId = p.ProductId
        }).ToList();
        await this.ShowViewModel<StocktakeOpenViewModel, StocktakeProcessModel>(parameter);
      }
      else
      {
        // Error code 0 is passed on; the error path reloads the tasks and runs the next-task
        // logic.
        await this.ProcessErrorResponse(0);
      }
    }

    /// <summary>
    /// Called after returning to the group list to choose and start what comes next. The branches
    /// are tried in order: a task left over from the last completion, a single remaining non-pick
    /// task, a basket move matching the filter, then closing an empty group.
    /// </summary>
    public async Task HandleNextTaskAction()
    {
      // A newly created task that is waiting takes priority and is started first.
      await this.StartNextTaskThatIsWaitingToBeStarted();
      // NextTaskHasBeenStarted makes sure one completion event starts a follow-up task only once.
      if (this.LastCompletedTaskInTasksGroupEvent != null && !this.LastCompletedTaskInTasksGroupEvent.NextTaskHasBeenStarted)
      {
        // Continues with another task of the same type as the one just completed; First below
        // cannot throw because Any has been checked.
        if (this.ParentViewModel.OperatorTasks.Any(t => t.OperatorTaskTypeId == this.LastCompletedTaskInTasksGroupEvent.TaskType))
        {
          OperatorTaskListRowModel operatorTaskListRowModel = null;
          // The search starts at the completed task's old index, so with index 2 the first
          // matching row from the third row on is taken. If nothing matches from there, the first
          // matching row in the whole list is used.
          int? previousTaskIndex = this.LastCompletedTaskInTasksGroupEvent.PreviousTaskIndex;
          if (previousTaskIndex.HasValue)
            operatorTaskListRowModel = this.ParentViewModel.OperatorTasks.Skip(this.LastCompletedTaskInTasksGroupEvent.PreviousTaskIndex.Value).FirstOrDefault(t => t.OperatorTaskTypeId == this.LastCompletedTaskInTasksGroupEvent.TaskType);
          if (operatorTaskListRowModel == null)
            operatorTaskListRowModel = this.ParentViewModel.OperatorTasks.First(t => t.OperatorTaskTypeId == this.LastCompletedTaskInTasksGroupEvent.TaskType);
          // A Pick that follows a completed Pick inherits its destination storage.
          if (this.LastCompletedTaskInTasksGroupEvent is OperatorTaskPickHasBeenCompleted completedTaskInTasksGroupEvent && operatorTaskListRowModel.OperatorTaskTypeId == OperatorTaskType.Pick)
          {
            operatorTaskListRowModel.DestinationStorageId = completedTaskInTasksGroupEvent.DestinationStorageId;
            operatorTaskListRowModel.DestinationStorageBarcode = completedTaskInTasksGroupEvent.DestinationStorageBarcode;
            operatorTaskListRowModel.DestinationStorageStorageTypeId = completedTaskInTasksGroupEvent.DestinationStorageTypeId;
          }
          // The event is marked before the start call, so a later call cannot start another task
          // from the same event.
          this.LastCompletedTaskInTasksGroupEvent.NextTaskHasBeenStarted = true;
          await this.StartTaskAndShowTaskForm(operatorTaskListRowModel);
        }
        else if (!this.ParentViewModel.OperatorTasks.Any() && string.IsNullOrWhiteSpace(this.ParentViewModel.Filter))
          this.BaseClassAggregatedService.Messenger.Publish<OperatorTaskGroupCloseEvent>(new OperatorTaskGroupCloseEvent(this), false);
      }
      else if (this.ParentViewModel.OperatorTasks.Count == 1 && this.ParentViewModel.TaskGroupModel.Type != OperatorTaskGroupType.Pick)
      {
        // One task left in a group that is not a pick group is started automatically.
        OperatorTaskListRowModel task = this.ParentViewModel.OperatorTasks.First();
        // Marked as scanned when the task's source barcode equals the group's filter.
        task.IsFromBarcodeReader = task.SourceStorageBarcode == this.ParentViewModel.TaskGroupModel.Filter;
        // A putaway changed after the group was created in client time first shows an info dialog;
        // its OK action starts the task.
        if (this.ParentViewModel.TaskGroupModel.Type == OperatorTaskGroupType.Putaway)
        {
          DateTimeOffset? lastModificationTime = task.LastModificationTime;
          if (lastModificationTime.HasValue && this.ParentViewModel.TaskGroupModel.CreationInClientTime < lastModificationTime.Value.ToLocalTime())
          {
            // The dialog is disposed after it has been shown and closed.
            using (IDialogModel dialog = await this.BaseClassAggregatedService.DialogService.CreateDialogWithTextOk("PutAwayTaskHasBeenUpdatedInfoDialog", this.BaseClassAggregatedService.LocalizationService.GetString("put_away_task_has_been_updated_info"), async _ => await this.StartTaskAndShowTaskForm(task)))
            {
              await await dialog.Show();
            }
          }
          else
            await this.StartTaskAndShowTaskForm(task);
        }
        else
          await this.StartTaskAndShowTaskForm(task);
      }
      else if (this.ParentViewModel.OperatorTasks.Any(t => t.OperatorTaskTypeId == OperatorTaskType.PickMoveBasket && t.SourceStorageBarcode == this.ParentViewModel.TaskGroupModel.Filter) && !this._movePickBasketToDispatchZoneAutomaticallyAfterFinish)
      {
        // Starts the basket move whose source barcode equals the filter; the filter is cleared
        // first so later calls do not find it again.
        OperatorTaskListRowModel task = this.ParentViewModel.OperatorTasks.First(t => t.OperatorTaskTypeId == OperatorTaskType.PickMoveBasket && t.SourceStorageBarcode == this.ParentViewModel.TaskGroupModel.Filter);
        this.ParentViewModel.TaskGroupModel.Filter = null;
        await this.StartTaskAndShowTaskForm(task);
      }
      else if (this.ParentViewModel.OperatorTasks.Count == 0 && string.IsNullOrWhiteSpace(this.ParentViewModel.Filter))
      {
        // With no tasks and no filter, this view closes and the group close event is published.
        await this.Close();
        this.BaseClassAggregatedService.Messenger.Publish<OperatorTaskGroupCloseEvent>(new OperatorTaskGroupCloseEvent(this), false);
      }
    }

    /// <summary>
    /// Reports the error through the shared service, reloads the tasks and runs the next-task logic
    /// again.
    /// </summary>
    private async Task ProcessErrorResponse(int errorCode)
    {
      this.BaseClassAggregatedService.ApiErrorProcessingService.ProcessErrorResponse((BusinessLogicErrorCode) errorCode);
      await this.ParentViewModel.GetOperatorTasks(true, false);
      await this.HandleNextTaskAction();
    }

    /// <summary>
    /// Starts the task named by the pending created-task event. While the list still has Pick or
    /// whole-container Pick tasks and automatic basket moves are off, a created basket move is
    /// dropped and the first Pick starts instead.
    /// </summary>
    private async Task StartNextTaskThatIsWaitingToBeStarted()
    {
      if (this._operatorTaskInGroupHasBeenCreatedAndShouldBeStarted != null)
      {
        // True when any Pick or PickMoveWholeContainer task is still visible.
        bool isPutaway = this.ParentViewModel.OperatorTasks.Any(t => t.OperatorTaskTypeId == OperatorTaskType.Pick || t.OperatorTaskTypeId == OperatorTaskType.PickMoveWholeContainer);
        OperatorTaskListRowModel task = this.ParentViewModel.OperatorTasks.FirstOrDefault(t => t.Id == this._operatorTaskInGroupHasBeenCreatedAndShouldBeStarted.TaskId);
        if (isPutaway && task != null && task.OperatorTaskTypeId == OperatorTaskType.PickMoveBasket && !this._movePickBasketToDispatchZoneAutomaticallyAfterFinish)
        {
          // Cleared before awaiting, so the pending basket move is dropped even when no Pick task
          // exists.
          this._operatorTaskInGroupHasBeenCreatedAndShouldBeStarted = null;
          OperatorTaskListRowModel pickTask = this.ParentViewModel.OperatorTasks.FirstOrDefault(t => t.OperatorTaskTypeId == OperatorTaskType.Pick);
          if (pickTask != null)
          {
            await this.StartTaskAndShowTaskForm(pickTask);
            this._operatorTaskInGroupHasBeenCreatedAndShouldBeStarted = null;
          }
        }
        else
        {
          // A task id that is no longer in the list gives null, and StartTaskAndShowTaskForm then
          // returns without opening anything.
          await this.StartTaskAndShowTaskForm(task);
          this._operatorTaskInGroupHasBeenCreatedAndShouldBeStarted = null;
        }
      }
    }

    private void UnsubscribeEvents()
    {
      this._assignTasksOperationCompletedToken.DisposeIfNotNull();
    }

    /// <summary>
    /// Disposes the global subscriptions and the assign-tasks subscription token.
    /// </summary>
    public void Dispose()
    {
      this.DisposeGlobalSubscriptions();
      this.UnsubscribeEvents();
    }

    /// <summary>
    /// Created once and reused.
    /// </summary>
    public ICommand OperatorTaskSelected
    {
      get
      {
        return this._operatorTaskSelected ?? (this._operatorTaskSelected = new MvxAsyncCommand<OperatorTaskListRowModel>(this.OpenOperatorTask, null, false));
      }
    }

    /// <summary>
    /// Each read builds a new command that sets the parent's filter to an empty string.
    /// </summary>
    public ICommand ClearFilter
    {
      get
      {
        this._clearFilter = new MvxCommand(() => this.ParentViewModel.Filter = string.Empty, null);
        return this._clearFilter;
      }
    }

    /// <summary>
    /// Messenger message carrying an already fetched list of group tasks with its count.
    /// </summary>
    public class OperatorTasksFromGroupAlreadyFetched : MvxMessage
    {
      public ResultListWithCount<GetAllTasksFromGroupOperatorTaskModel> OperatorTasks { get; }

      public OperatorTasksFromGroupAlreadyFetched(
        object sender,
        ResultListWithCount<GetAllTasksFromGroupOperatorTaskModel> operatorTasks)
        : base(sender)
      {
        this.OperatorTasks = operatorTasks;
      }
    }
  }
}
