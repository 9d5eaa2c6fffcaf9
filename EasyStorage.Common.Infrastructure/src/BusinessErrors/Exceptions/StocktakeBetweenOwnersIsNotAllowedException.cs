/*
 * Detail-free error: a stocktake across owners is not allowed.
 */
namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public sealed class StocktakeBetweenOwnersIsNotAllowedException : BusinessException
{
    public override string ErrorCode => "stocktake_between_owners_is_not_allowed";
}
