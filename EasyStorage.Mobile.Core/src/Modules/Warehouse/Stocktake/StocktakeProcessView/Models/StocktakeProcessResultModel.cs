/*
 * Carries a single flag for whether the stocktake task was completed.
 */
namespace EasyStorage.Mobile.Core.Modules.Warehouse.Stocktake.StocktakeProcessView.Models;

public class StocktakeProcessResultModel
{
    public bool IsTaskCompleted { get; set; }
}
