/*
 * Detail-free error: at least one sale for a multi-pick already sits in a multi group.
 */
namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public sealed class CreateMultiPickAtLeastOneSaleIsAlreadyInMultiGroupException : BusinessException
{
    public override string ErrorCode => "create_multi_pick_at_least_one_sale_is_already_in_multi_group";
}
