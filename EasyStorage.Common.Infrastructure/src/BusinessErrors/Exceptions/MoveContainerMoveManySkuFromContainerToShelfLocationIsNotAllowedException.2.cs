/*
 * Business error without state. The only constructor takes no arguments and neither override reads
 * fields, so the code and description are identical for every throw; the description comes from
 * its dedicated parameterless resource method.
 */
using EasyStorage.Common.Models;
using EasyStorage.Common.Modules.Configuration.Integration.Resources;

namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions
{
    public sealed class MoveContainerMoveManySkuFromContainerToShelfLocationIsNotAllowedException : BusinessException
    {
        public override string ErrorCode => "move_container_move_many_sku_from_container_to_shelf_location_is_not_allowed";

        public override FormattableResource CreateResource()
        {
            return IntegrationLogDescriptionFormattableResource.GetMoveContainerMoveManySkuFromContainerToShelfLocationIsNotAllowed();
        }

        public MoveContainerMoveManySkuFromContainerToShelfLocationIsNotAllowedException()
        {
        }
    }
}
