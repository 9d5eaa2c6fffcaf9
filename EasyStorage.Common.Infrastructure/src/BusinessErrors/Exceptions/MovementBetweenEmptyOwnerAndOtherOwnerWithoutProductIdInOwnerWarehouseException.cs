/*
 * Error for moves between an empty owner and another owner when products lack an id in the owner's
 * warehouse; ProductCodesThatBlockMoves lists the blocking product codes.
 */
namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public sealed class MovementBetweenEmptyOwnerAndOtherOwnerWithoutProductIdInOwnerWarehouseException : BusinessException
{
    public override string ErrorCode => "movement_between_empty_owner_and_other_owner_without_product_id_in_owner_warehouse";

    /// <summary>
    /// The parameterless constructor leaves it null; the list constructor keeps the caller's list
    /// by reference.
    /// </summary>
    public List<string> ProductCodesThatBlockMoves { get; set; }
    public MovementBetweenEmptyOwnerAndOtherOwnerWithoutProductIdInOwnerWarehouseException()
    { }

    public MovementBetweenEmptyOwnerAndOtherOwnerWithoutProductIdInOwnerWarehouseException(List<string> productCodesThatBlockMoves) : this() => ProductCodesThatBlockMoves = productCodesThatBlockMoves;
}
