/*
 * Detail-free error: at least one sale for a multi-pick is not in the allocated state.
 */
namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public sealed class CreateMultiPickAtLeastOneSaleIsInNotAllocatedStateException : BusinessException
{
    public override string ErrorCode => "create_multi_pick_at_least_one_sale_is_in_not_allocated_state";
}
