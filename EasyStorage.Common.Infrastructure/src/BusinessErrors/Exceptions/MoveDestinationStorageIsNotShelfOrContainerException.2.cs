/*
 * Data-free business error whose ErrorCode is a constant key and whose description comes from a
 * parameterless resource call, so callers can tell this destination-storage case apart by its code
 * alone.
 */
using EasyStorage.Common.Models;
using EasyStorage.Common.Modules.Configuration.Integration.Resources;

namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions
{
    public sealed class MoveDestinationStorageIsNotShelfOrContainerException : BusinessException
    {
        public override string ErrorCode => "move_destination_storage_is_not_shelf_or_container";

        public override FormattableResource CreateResource()
        {
            return IntegrationLogDescriptionFormattableResource.GetMoveDestinationStorageIsNotShelfOrContainer();
        }

        public MoveDestinationStorageIsNotShelfOrContainerException()
        {
        }
    }
}
