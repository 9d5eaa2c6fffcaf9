/*
 * Builds a checklist of the parent view model's unassigned operator tasks, split into subgroups
 * that each start with a header row, and sends the ticked tasks to the server for assignment.
 * SetupPropertyWatchers makes GenerateTaskGroups rerun whenever the parent's OperatorTasks
 * changes. Each rebuild replaces TasksToAssignList and keeps the ticks of task ids that were
 * ticked before. Header rows are built with a callback that copies their tick onto their
 * subgroup's task rows, and task rows with one that refreshes the summary of first and last
 * location, count and weight. AssignTasks reads the ticked task rows, reports the outcome and
 * publishes a completion message.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;
using EasyStorage.Mobile.Core.Modules.OperatorTask.OperatorTaskGroup.OperatorTaskGroupView.Models;
using EasyStorage.Mobile.Core.Models.Messenger.OperatorTasks;
using EasyStorage.Web.Client.Api.Mobile.Modules.OperatorTask.OperatorTaskGroup.OperatorTaskGroupView;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.ViewModels;

namespace EasyStorage.Mobile.Core.Modules.OperatorTask.OperatorTaskGroup.OperatorTaskGroupView.ViewModels {
    public class OperatorTaskGroupTasksToAssignListViewModel : ChildBaseViewModel <OperatorTaskGroupMainViewModel> {
        public OperatorTaskGroupTasksToAssignListViewModel (IBaseClassAggregatedService baseClassAggregatedService) : base (baseClassAggregatedService) { }

        #region Bindings
        /// <summary>
        /// Flat list in display order: each subgroup's header row is followed by its task rows, and
        /// all rows of one subgroup share a PartGuid.
        /// </summary>
        public MvxObservableCollection <TasksToAssignModel> TasksToAssignList {
            get { return _tasksToAssignList; }
            set { SetProperty (ref _tasksToAssignList, value); }
        }

        public string FirstLocation {
            get { return _firstLocation; }
            set { SetProperty (ref _firstLocation, value); }
        }

        public string LastLocation {
            get { return _lastLocation; }
            set { SetProperty (ref _lastLocation, value); }
        }

        public int CheckedTasksQuantity {
            get { return _checkedTasksQuantity; }
            set { SetProperty (ref _checkedTasksQuantity, value); }
        }

        public double CheckedTasksWeight {
            get { return _checkedTasksWeight; }
            set { SetProperty (ref _checkedTasksWeight, value); }
        }

        /// <summary>
        /// Both commands are created on first access and reused afterwards.
        /// </summary>
        public IMvxCommand TaskRowClickedCommand => _taskRowClickedCommand ?? (_taskRowClickedCommand = new MvxCommand <TasksToAssignModel> (TaskRowClicked));
        public IMvxAsyncCommand AssignTasksCommand => _assignTasksCommand ?? (_assignTasksCommand = new MvxAsyncCommand (AssignTasks));
        #endregion


        #region Methods
        /// <summary>
        /// Toggles header and task rows alike; any follow-on effect comes from the callback the row
        /// model was built with.
        /// </summary>
        private void TaskRowClicked (TasksToAssignModel task) {
            task.Checked = !task.Checked;
        }

        /// <summary>
        /// Only registers the watcher, so the list stays empty until the parent's OperatorTasks
        /// changes.
        /// </summary>
        public override void SetupPropertyWatchers () {
            WatchOperatorTasksPropertyChanged ();
        }

        private async Task AssignTasks () {
            // Header rows are excluded so only real task ids are sent.
            var selectedTasks = TasksToAssignList.Where (t => !t.IsTasksPartHeader && t.Checked).ToList ();

            if (!selectedTasks.Any ()) {
                BaseClassAggregatedService.NotificationService.Notify (BaseClassAggregatedService.LocalizationService.GetString ($"operator_task_gropu_tasks_to_assign_check_some_tasks"));
                return;
            }

            var result = await BaseClassAggregatedService.HttpApiClientFactory.GetMobileApiAuthorizedClient().Execute (
                new AssignTasksToUserRequest (selectedTasks.Select (t => t.TaskId).ToList ()));

            if (result.Success) {
                BaseClassAggregatedService.NotificationService.Notify (BaseClassAggregatedService.LocalizationService.GetString ($"global_operation_succeeded"));
            } else {
                BaseClassAggregatedService.NotificationService.Notify (BaseClassAggregatedService.LocalizationService.GetString ($"global_unknown_error"));
            }

            // Published after both success and failure, but not when nothing was ticked because of
            // the early return above.
            BaseClassAggregatedService.Messenger.Publish (new AssignTasksOperationCompletedRequest(this));
        }

        private void SetNestedItemsIsCheckedProperty (TasksToAssignModel task) {
            // Iterates a snapshot of the subgroup's task rows, leaving out the header itself, and
            // gives each the header's Checked value.
            foreach (var nestedTask in TasksToAssignList.Where (t => !t.IsTasksPartHeader && t.PartGuid == task.PartGuid).ToList ()) {
                nestedTask.Checked = task.Checked;
            }
        }

        private void UpdateCheckedTasksInfo () {
            // First and last follow list order. With no ticked task rows the locations become null
            // and the quantity and weight become 0.
            FirstLocation = TasksToAssignList.Where (t => !t.IsTasksPartHeader && t.Checked).FirstOrDefault ()?.LocationBarcode;
            LastLocation = TasksToAssignList.Where (t => !t.IsTasksPartHeader && t.Checked).LastOrDefault ()?.LocationBarcode;
            CheckedTasksQuantity = TasksToAssignList.Count (t => !t.IsTasksPartHeader && t.Checked);
            CheckedTasksWeight = TasksToAssignList.Where (t => !t.IsTasksPartHeader && t.Checked).Sum (t => t.Weight);
        }

        private void WatchOperatorTasksPropertyChanged () {
            ParentViewModel.WatchProperty (nameof (ParentViewModel.OperatorTasks), GenerateTaskGroups);
        }

        private void GenerateTaskGroups () {
            var numberOfTasksPerSubGroup = BaseClassAggregatedService.GlobalStateService.ServerSideTenantSettings.PickSettings.PickTasksSubGroupsNumberOfTasksPerSubGroup;
            // Read before the list is replaced, so ticks survive a rebuild.
            var alreadyCheckedTaskIds = TasksToAssignList.Where (t => t.Checked).Select (t => t.TaskId).Distinct ().ToList ();

            var taskGroupsCollection = new MvxObservableCollection <TasksToAssignModel> ();
            // Only tasks with a null or empty AssignedUsersIds are offered.
            var tasksListToProcess = ParentViewModel.OperatorTasks.Where (t => t.AssignedUsersIds == null || !t.AssignedUsersIds.Any ()).ToList ();
            // Example: 10 tasks with 4 per subgroup gives Ceiling(2.5) = 3 subsets.
            var numberOfSubsets = (int) Math.Ceiling (tasksListToProcess.Count * 1.0 / numberOfTasksPerSubGroup);

            for (var i = 0; i < numberOfSubsets; i++) {
                var partGuid = Guid.NewGuid ();
                var subsetNumberOfTasksPerSubGroup = numberOfTasksPerSubGroup;

                // The last subset takes everything left over; with 10 tasks and 4 per subgroup it
                // is Skip(8), giving 2 tasks.
                if (i + 1 == numberOfSubsets) {
                    subsetNumberOfTasksPerSubGroup = int.MaxValue;
                }

                var subgroupList = tasksListToProcess.Skip (i * numberOfTasksPerSubGroup).Take (subsetNumberOfTasksPerSubGroup).ToList ();

                // Stops the loop as soon as a subset comes back empty.
                if (!subgroupList.Any ()) {
                    break;
                }

                // The header's label joins the first and last task's source barcodes, and its
                // weight is the sum of the subgroup's task weights.
                var taskGroupModel = new TasksToAssignModel (
                    partGuid,
                    subgroupList.First ().SourceStorageLocationBarcode + " - " + subgroupList.Last ().SourceStorageLocationBarcode,
                    subgroupList.Sum (t => t.Weight), SetNestedItemsIsCheckedProperty);

                // The header starts ticked only when every task in its subgroup was ticked before
                // the rebuild.
                if (subgroupList.All (t => alreadyCheckedTaskIds.Contains (t.Id))) {
                    taskGroupModel.Checked = true;
                }

                taskGroupsCollection.Add (taskGroupModel);

                foreach (var task in subgroupList) {
                    var taskModel = new TasksToAssignModel (
                        partGuid,
                        task.Id,
                        task.OperatorTaskTypeId,
                        task.DrawableId,
                        task.SourceStorageLocationBarcode,
                        task.Weight, UpdateCheckedTasksInfo);

                    if (alreadyCheckedTaskIds.Contains (taskModel.TaskId)) {
                        taskModel.Checked = true;
                    }

                    taskGroupsCollection.Add (taskModel);
                }
            }

            TasksToAssignList = taskGroupsCollection;
            // Recomputes the summary for the newly built list.
            UpdateCheckedTasksInfo ();
        }
        #endregion


        #region Properties
        private MvxObservableCollection <TasksToAssignModel> _tasksToAssignList = new MvxObservableCollection <TasksToAssignModel> ();
        private string _firstLocation;
        private string _lastLocation;
        private int _checkedTasksQuantity;
        private double _checkedTasksWeight;
        private IMvxCommand _taskRowClickedCommand;
        private IMvxAsyncCommand _assignTasksCommand;
        #endregion
    }
}
