/*
 * A bindable choice for one carrier in the operator task filter; changing IsChecked goes through
 * SetProperty, so bound views are notified of each tick or untick.
 */
using MvvmCross.ViewModels;

namespace EasyStorage.Mobile.Core.Modules.OperatorTask.OperatorTaskGroup.OperatorTaskGroupsView.Filters
{
    public class CarrierOption : MvxViewModel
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
}
