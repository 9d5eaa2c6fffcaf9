/*
 * Marks a view model with parameter and result as a parent; it adds only a constructor.
 */
namespace EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;

public abstract class ParentBaseViewModel<TParameter, TResult> : BaseViewModel<TParameter, TResult>
{
    protected ParentBaseViewModel(IBaseClassAggregatedService baseClassAggregatedService) : base(
        baseClassAggregatedService)
    {
    }
}
