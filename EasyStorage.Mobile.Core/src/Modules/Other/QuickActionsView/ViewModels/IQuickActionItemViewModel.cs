namespace EasyStorage.Mobile.Core.Modules.Other.QuickActionsView.ViewModels;

/// <summary>
/// An item of the quick actions list: a basket or a sale, each shown by its own view.
/// </summary>
public interface IQuickActionItemViewModel
{
}
