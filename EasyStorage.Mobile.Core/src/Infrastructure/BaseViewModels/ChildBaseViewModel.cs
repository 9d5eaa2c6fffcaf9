/*
 * A parameterless child view model whose Close shuts ParentViewModel through the navigation
 * service, so closing the child closes its parent; ParentViewModel must be assigned first.
 */
using System.Threading.Tasks;

namespace EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;

public class ChildBaseViewModel<TParentViewModel> : BaseViewModel, IChildBaseViewModel<TParentViewModel> where TParentViewModel : BaseViewModel
{
    public TParentViewModel ParentViewModel { get; set; }

    public ChildBaseViewModel(IBaseClassAggregatedService baseClassAggregatedService) : base(baseClassAggregatedService)
    {
    }

    protected override async Task Close()
    {
        await BaseClassAggregatedService.NavigationService.Close(ParentViewModel);
    }
}
