/*
 * Counterpart of the container and shelf-location SKU mismatch errors, for a source location. It
 * holds no data and returns a constant code and a description from a parameterless resource call.
 */
using EasyStorage.Common.Models;
using EasyStorage.Common.Modules.Configuration.Integration.Resources;

namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions
{
    public sealed class MoveOnShelfLocationThereIsDifferentSkusThanOnLocationException : BusinessException
    {
        public override string ErrorCode => "move_on_shelf_location_there_is_different_skus_than_on_location";

        public override FormattableResource CreateResource()
        {
            return IntegrationLogDescriptionFormattableResource.GetMoveOnShelfLocationThereIsDifferentSkusThanOnLocation();
        }

        public MoveOnShelfLocationThereIsDifferentSkusThanOnLocationException()
        {
        }
    }
}
