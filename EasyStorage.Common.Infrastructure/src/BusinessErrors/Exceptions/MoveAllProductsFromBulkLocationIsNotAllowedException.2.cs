/*
 * Raised as a plain signal with no payload. ErrorCode is the fixed key
 * move_all_products_from_bulk_location_is_not_allowed, and CreateResource delegates to the
 * resource method of the same name, so the message cannot vary from case to case.
 */
using EasyStorage.Common.Models;
using EasyStorage.Common.Modules.Configuration.Integration.Resources;

namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions
{
    public sealed class MoveAllProductsFromBulkLocationIsNotAllowedException : BusinessException
    {
        public override string ErrorCode => "move_all_products_from_bulk_location_is_not_allowed";

        public override FormattableResource CreateResource()
        {
            return IntegrationLogDescriptionFormattableResource.GetMoveAllProductsFromBulkLocationIsNotAllowed();
        }

        public MoveAllProductsFromBulkLocationIsNotAllowedException()
        {
        }
    }
}
