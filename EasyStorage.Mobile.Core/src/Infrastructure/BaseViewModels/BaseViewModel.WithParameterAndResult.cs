/*
 * Adds a result to the parameterized view model: Close(result) passes the result to
 * OnCloseWithResult, when one is set, before it asks the navigation service to close this view
 * model.
 */
using System;
using System.Threading.Tasks;

namespace EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;

public abstract class BaseViewModel<TParameter, TResult> : BaseViewModel<TParameter>,
    ICloseViewWithResult<TResult>
{
    protected BaseViewModel(IBaseClassAggregatedService baseClassAggregatedService) : base(
        baseClassAggregatedService)
    {
    }

    public Action<TResult> OnCloseWithResult { get; set; }

    public virtual async Task Close(TResult result)
    {
        OnCloseWithResult?.Invoke(result);
        await BaseClassAggregatedService.NavigationService.Close(this);
    }
}
