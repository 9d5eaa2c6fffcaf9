/*
 * A parameterized child view model whose Close closes ParentViewModel instead of itself, so
 * ParentViewModel must be assigned before Close runs; otherwise null is handed to the navigation
 * service.
 */
using System.Threading.Tasks;

namespace EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;

public class ChildBaseViewModel<TParentViewModel, TParameter> : BaseViewModel<TParameter>, IChildBaseViewModel<TParentViewModel>
    where TParentViewModel : BaseViewModel
{
    public TParentViewModel ParentViewModel { get; set; }

    protected ChildBaseViewModel(IBaseClassAggregatedService baseClassAggregatedService) : base(
        baseClassAggregatedService)
    {
    }

    protected override async Task Close()
    {
        await BaseClassAggregatedService.NavigationService.Close(ParentViewModel);
    }
}
