/*
 * Kinds of operator task.
 */
namespace EasyStorage.Common.Modules.OperatorTask.OperatorTask;

/// <summary>
/// Each member has an explicit number, 0 to 7, so reordering members changes no value.
/// </summary>
public enum OperatorTaskType
{
    Putaway = 0,
    PickProduct = 1,
    PickMoveWholeContainer = 2,
    PickMoveBasket = 3,
    Replenishment = 4,
    Stocktake = 5,
    Pick = 6,
    StocktakeTask = 7
}
