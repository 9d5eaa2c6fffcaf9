/*
 * No-payload business error. The fixed ErrorCode identifies the container-versus-shelf SKU
 * conflict, and CreateResource returns the parameterless description for it, so the message is the
 * same whichever SKUs clashed.
 */
using EasyStorage.Common.Models;
using EasyStorage.Common.Modules.Configuration.Integration.Resources;

namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions
{
    public sealed class MoveOnShelfLocationThereIsDifferentSkusThanOnContainerException : BusinessException
    {
        public override string ErrorCode => "move_on_shelf_location_there_is_different_skus_than_on_container";

        public override FormattableResource CreateResource()
        {
            return IntegrationLogDescriptionFormattableResource.GetMoveOnShelfLocationThereIsDifferentSkusThanOnContainer();
        }

        public MoveOnShelfLocationThereIsDifferentSkusThanOnContainerException()
        {
        }
    }
}
