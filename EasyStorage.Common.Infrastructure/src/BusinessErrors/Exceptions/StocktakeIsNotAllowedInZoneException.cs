/*
 * Detail-free error: stocktake is not allowed in the zone.
 */
namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public sealed class StocktakeIsNotAllowedInZoneException : BusinessException
{
    public override string ErrorCode => "stocktake_is_not_allowed_in_zone";
}
