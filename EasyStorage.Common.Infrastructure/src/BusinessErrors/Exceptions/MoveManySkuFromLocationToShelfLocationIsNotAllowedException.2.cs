/*
 * Signals this move-rule violation without any payload. ErrorCode is a fixed snake_case constant,
 * and CreateResource gets the text from a resource method that takes no arguments, so the
 * description never names specific storages or SKUs.
 */
using EasyStorage.Common.Models;
using EasyStorage.Common.Modules.Configuration.Integration.Resources;

namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions
{
    public sealed class MoveManySkuFromLocationToShelfLocationIsNotAllowedException : BusinessException
    {
        public override string ErrorCode => "move_many_sku_from_location_to_shelf_location_is_not_allowed";

        public override FormattableResource CreateResource()
        {
            return IntegrationLogDescriptionFormattableResource.GetMoveManySkuFromLocationToShelfLocationIsNotAllowed();
        }

        public MoveManySkuFromLocationToShelfLocationIsNotAllowedException()
        {
        }
    }
}
