/*
 * Outcomes of finishing a stocktake. Unknown is the first member, so it is the enum's default
 * value.
 */
namespace EasyStorage.Mobile.Core.Modules.Warehouse.Stocktake.StocktakeProcessView.ViewModels;

public enum FinishStocktakeResult
{
    Unknown,
    Success,
    Failure,
    CancelledByUser
}
