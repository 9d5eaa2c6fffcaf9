/*
 * Kinds of operator task group.
 */
namespace EasyStorage.Common.Modules.OperatorTask.OperatorTaskGroup;

/// <summary>
/// Pick, PickMoveBasket and Putaway share names with OperatorTaskType but not numbers (4/6, 5/3,
/// 8/0), so convert between the two by name, not value.
/// </summary>
public enum OperatorTaskGroupType
{
    OperatorTaskPutaway = 0,
    OperatorTaskSaleGroup = 1,
    OperatorTaskStockTake = 2,
    OperatorTaskStorageReplenishment = 3,
    Pick = 4,
    PickMoveBasket = 5,
    Receive = 6,
    Move = 7,
    Putaway = 8,
    SaleAllocation = 9,
    PickTasksGroup = 10,
    ToAssign = 11,
    GROUP_FOR_INFORMATION = 12
}
