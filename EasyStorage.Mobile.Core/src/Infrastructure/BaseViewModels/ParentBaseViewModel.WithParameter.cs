/*
 * Marks a parameterized view model as a parent; it adds nothing beyond its constructor.
 */
namespace EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;

public abstract class ParentBaseViewModel<TParameter> : BaseViewModel<TParameter>
{
    protected ParentBaseViewModel(IBaseClassAggregatedService baseClassAggregatedService) : base(
        baseClassAggregatedService)
    {
    }
}
