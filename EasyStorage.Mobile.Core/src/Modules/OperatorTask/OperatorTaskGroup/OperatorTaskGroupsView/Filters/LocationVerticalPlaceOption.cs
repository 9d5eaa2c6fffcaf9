/*
 * A bindable option for one LocationVerticalPlace enum value in the operator task filter; Name
 * holds the localized label, and IsChecked raises a change notification through SetProperty.
 */
using EasyStorage.Common.Modules.Warehouse.Location;
using MvvmCross.ViewModels;

namespace EasyStorage.Mobile.Core.Modules.OperatorTask.OperatorTaskGroup.OperatorTaskGroupsView.Filters
{
    public class LocationVerticalPlaceOption : MvxViewModel
    {
        private bool _isChecked;
        public LocationVerticalPlace Id { get; set; }
        public string Name { get; set; }

        public bool IsChecked
        {
            get => _isChecked;
            set => SetProperty(ref _isChecked, value);
        }
    }
}
