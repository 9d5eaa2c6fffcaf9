/*
 * Checkbox option view models for sale and task-group filters, each pairing an id and a display
 * name with a checked state. Five of the six raise change notifications for IsChecked through
 * SetProperty. WarehouseOption uses plain auto-properties instead and adds an Enabled flag that
 * defaults to true. The id types differ: Guid for source, tag and warehouse, nullable Guid for
 * sale type, OperatorTaskGroupType for task group type, and int for zone.
 */
using MvvmCross.ViewModels;

namespace EasyStorage.Mobile.Core.Modules.OperatorTask.OperatorTaskGroup.OperatorTaskGroupsView.Filters
{
    // --- Source ---
    public class SaleSourceOption : MvxViewModel
    {
        private bool _isChecked;
        public Guid Id { get; set; }
        public string Name { get; set; }
        public bool IsChecked
        {
            get => _isChecked;
            set => SetProperty(ref _isChecked, value);
        }
    }

    // --- Tag ---
    public class SaleTagOption : MvxViewModel
    {
        private bool _isChecked;
        public Guid Id { get; set; }
        public string Name { get; set; }
        public bool IsChecked
        {
            get => _isChecked;
            set => SetProperty(ref _isChecked, value);
        }
    }

    // --- Type ---
    public class SaleTypeOption : MvxViewModel
    {
        private bool _isChecked;
        /// <summary>
        /// Nullable, so a type option can carry no id at all.
        /// </summary>
        public Guid? Id { get; set; }
        public string Name { get; set; }
        public bool IsChecked
        {
            get => _isChecked;
            set => SetProperty(ref _isChecked, value);
        }
    }

    // --- TaskGroupType ---
    public class TaskGroupTypeOption : Infrastructure.BaseViewModels.BaseViewModel
    {
        private bool _isChecked;
        public EasyStorage.Common.Modules.OperatorTask.OperatorTaskGroup.OperatorTaskGroupType Id { get; set; }
        public string Name { get; set; }
        public bool IsChecked
        {
            get => _isChecked;
            set
            {
                if (_isChecked != value)
                {
                    SetProperty(ref _isChecked, value);
                }
            }
        }

        /// <summary>
        /// Unlike the other options, it derives from the app's BaseViewModel, so it needs the
        /// aggregated services when constructed.
        /// </summary>
        public TaskGroupTypeOption(Infrastructure.BaseViewModels.IBaseClassAggregatedService baseClassAggregatedService) : base(baseClassAggregatedService)
        {
        }
    }

    // --- Warehouse ---
    public class WarehouseOption : MvxViewModel
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// A plain auto-property, so changing it raises no change notification, unlike IsChecked on
        /// the other options.
        /// </summary>
        public bool IsChecked { get; set; }
        public bool Enabled { get; set; } = true;
    }

    // --- Zone ---
    public class ZoneOption : MvxViewModel
    {
        private bool _isChecked;
        public int Id { get; set; }
        public string Name { get; set; }
        public bool IsChecked
        {
            get => _isChecked;
            set => SetProperty(ref _isChecked, value);
        }
    }
}
