/*
 * Stateless business error for a zone with no free location for multi-pick sale control. The code
 * is constant and the description comes from a parameterless resource call, naming no zone.
 */
using EasyStorage.Common.Models;
using EasyStorage.Common.Modules.Configuration.Integration.Resources;

namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions
{
    public sealed class ThereIsNoFreeLocationInZoneForMultiPickSaleControlException : BusinessException
    {
        public override string ErrorCode => "there_is_no_free_location_in_zone_for_multi_pick_sale_control";

        public override FormattableResource CreateResource()
        {
            return IntegrationLogDescriptionFormattableResource.GetThereIsNoFreeLocationInZoneForMultiPickSaleControl();
        }

        public ThereIsNoFreeLocationInZoneForMultiPickSaleControlException()
        {
        }
    }
}
