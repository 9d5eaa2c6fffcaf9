/*
 * Parent view model shared by the sales list and task list child view models of the multi-pick
 * group screen; it adds nothing of its own.
 */
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;

namespace EasyStorage.Mobile.Core.Modules.OperatorTask.OperatorTaskGroup.CreateMultiGroupView.ViewModels
{
    public class OperatorTaskCreateMultiGroupMainViewModel : ParentBaseViewModel<OperatorTaskCreateMultiGroupMainViewModel>
    {
        public OperatorTaskCreateMultiGroupMainViewModel(IBaseClassAggregatedService baseClassAggregatedService) : base(baseClassAggregatedService)
        {
        }
    }
}
