/*
 * Gives a child view model a settable reference to its parent of type TParentViewModel.
 */
namespace EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;

public interface IChildBaseViewModel<TParentViewModel>
{
    TParentViewModel ParentViewModel { get; set; }
}
