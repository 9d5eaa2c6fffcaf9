/*
 * Represents one row in a list of tasks to assign: either a part header or a single task under a
 * part. Setting Checked raises a change notification and then calls back to the owner. A header
 * row passes itself to its callback so the owner can cascade the check to nested rows, while a
 * task row calls a parameterless callback to refresh the checked-tasks info.
 */
using System;
using EasyStorage.Common.Modules.OperatorTask.OperatorTask;
using MvvmCross.ViewModels;

namespace EasyStorage.Mobile.Core.Modules.OperatorTask.OperatorTaskGroup.OperatorTaskGroupView.Models
{
    public class TasksToAssignModel : MvxNotifyPropertyChanged
    {
        private bool _checked;

        /// <summary>
        /// Header constructor, which leaves TaskId as Guid.Empty and TaskType at its default.
        /// </summary>
        public TasksToAssignModel(Guid partGuid, string locationBarcode, double weight,
            Action<TasksToAssignModel> setNestedItemsIsCheckedProperty)
        {
            PartGuid = partGuid;
            LocationBarcode = locationBarcode;
            Weight = weight;
            IsTasksPartHeader = true;
            SetNestedItemsIsCheckedProperty = setNestedItemsIsCheckedProperty;
        }

        /// <summary>
        /// Task constructor, where IsTasksPartHeader stays false, so Checked calls
        /// UpdateCheckedTasksInfo.
        /// </summary>
        public TasksToAssignModel(Guid partGuid, Guid taskId, OperatorTaskType taskType, int drawableId,
            string locationBarcode, double weight, Action updateCheckedTasksInfo)
        {
            PartGuid = partGuid;
            TaskId = taskId;
            TaskType = taskType;
            DrawableId = drawableId;
            LocationBarcode = locationBarcode;
            Weight = weight;
            UpdateCheckedTasksInfo = updateCheckedTasksInfo;
        }

        public bool Checked
        {
            get => _checked;
            set
            {
                // The value is stored before the callbacks run, so they read the new state. The
                // callbacks run even when the value has not changed.
                SetProperty(ref _checked, value);

                if (IsTasksPartHeader)
                {
                    SetNestedItemsIsCheckedProperty?.Invoke(this);

                    // Returning here keeps a header toggle from calling UpdateCheckedTasksInfo.
                    return;
                }

                UpdateCheckedTasksInfo?.Invoke();
            }
        }

        public Guid TaskId { get; }
        public OperatorTaskType TaskType { get; }
        public Guid PartGuid { get; }
        public string LocationBarcode { get; }
        public double Weight { get; }
        public bool IsTasksPartHeader { get; }

        public int DrawableId { get; set; }
        public Action<TasksToAssignModel> SetNestedItemsIsCheckedProperty { get; }
        public Action UpdateCheckedTasksInfo { get; }
    }
}
