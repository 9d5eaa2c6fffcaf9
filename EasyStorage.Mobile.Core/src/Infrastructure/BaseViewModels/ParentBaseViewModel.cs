/*
 * Marks a plain view model as a parent; it adds nothing beyond the constructor.
 */
namespace EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;

public abstract class ParentBaseViewModel : BaseViewModel
{
    protected ParentBaseViewModel(IBaseClassAggregatedService baseClassAggregatedService) : base(
        baseClassAggregatedService)
    {
    }
}
