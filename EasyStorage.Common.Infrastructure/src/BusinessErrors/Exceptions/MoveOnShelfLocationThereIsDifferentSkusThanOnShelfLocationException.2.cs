/*
 * Business error reporting an SKU mismatch against a shelf location, with no details attached.
 * ErrorCode is constant and CreateResource asks the description resource without arguments, so
 * only the code tells callers which of the three mismatch cases occurred.
 */
using EasyStorage.Common.Models;
using EasyStorage.Common.Modules.Configuration.Integration.Resources;

namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions
{
    public sealed class MoveOnShelfLocationThereIsDifferentSkusThanOnShelfLocationException : BusinessException
    {
        public override string ErrorCode => "move_on_shelf_location_there_is_different_skus_than_on_shelf_location";

        public override FormattableResource CreateResource()
        {
            return IntegrationLogDescriptionFormattableResource.GetMoveOnShelfLocationThereIsDifferentSkusThanOnShelfLocation();
        }

        public MoveOnShelfLocationThereIsDifferentSkusThanOnShelfLocationException()
        {
        }
    }
}
