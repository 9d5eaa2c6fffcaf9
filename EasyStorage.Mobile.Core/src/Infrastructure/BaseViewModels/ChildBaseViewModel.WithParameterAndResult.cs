/*
 * A child view model with a parameter and a result that reports the result through its parent. It
 * closes ParentViewModel, not itself, once any result callback has run.
 */
using System.Threading.Tasks;

namespace EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;

public class ChildBaseViewModel<TParentViewModel, TParameter, TResult> : BaseViewModel<TParameter, TResult>, IChildBaseViewModel<TParentViewModel>
    where TParentViewModel : BaseViewModel
{
    public TParentViewModel ParentViewModel { get; set; }

    protected ChildBaseViewModel(IBaseClassAggregatedService baseClassAggregatedService) : base(
        baseClassAggregatedService)
    {
    }

    public override async Task Close(TResult result)
    {
        // Only the parent's callback fires, and only when the parent implements
        // ICloseViewWithResult<TResult>; the child's own OnCloseWithResult is skipped because base
        // Close(result) is not called.
        if (ParentViewModel is ICloseViewWithResult<TResult> parentViewModelWithResult)
        {
            parentViewModelWithResult.OnCloseWithResult?.Invoke(result);
        }
        
        await BaseClassAggregatedService.NavigationService.Close(ParentViewModel);
    }
}
