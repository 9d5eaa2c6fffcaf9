/*
 * Detail-free error: no free location in the zone for multi-pick sale control.
 */
namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public sealed class ThereIsNoFreeLocationInZoneForMultiPickSaleControlException : BusinessException
{
    public override string ErrorCode => "there_is_no_free_location_in_zone_for_multi_pick_sale_control";
}
