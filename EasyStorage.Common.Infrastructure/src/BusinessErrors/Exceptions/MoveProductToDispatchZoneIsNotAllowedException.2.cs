/*
 * Sealed, stateless business error. ErrorCode gives the fixed dispatch-zone key, and
 * CreateResource returns the matching text from a parameterless resource call, identical on every
 * throw.
 */
using EasyStorage.Common.Models;
using EasyStorage.Common.Modules.Configuration.Integration.Resources;

namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions
{
    public sealed class MoveProductToDispatchZoneIsNotAllowedException : BusinessException
    {
        public override string ErrorCode => "move_product_to_dispatch_zone_is_not_allowed";
        public override FormattableResource CreateResource()
        {
            return IntegrationLogDescriptionFormattableResource.GetMoveProductToDispatchZoneIsNotAllowed();
        }

        public MoveProductToDispatchZoneIsNotAllowedException()
        {
        }
    }
}
