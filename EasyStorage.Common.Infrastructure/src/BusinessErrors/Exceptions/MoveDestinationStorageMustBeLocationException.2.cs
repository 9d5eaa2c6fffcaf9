/*
 * Carries nothing beyond its type. ErrorCode returns a fixed string and CreateResource returns the
 * matching description resource, built without arguments, so the text is the same for every
 * occurrence.
 */
using EasyStorage.Common.Models;
using EasyStorage.Common.Modules.Configuration.Integration.Resources;

namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions
{
    public sealed class MoveDestinationStorageMustBeLocationException : BusinessException
    {
        public override string ErrorCode => "move_destination_storage_must_be_location";

        public override FormattableResource CreateResource()
        {
            return IntegrationLogDescriptionFormattableResource.GetMoveDestinationStorageMustBeLocation();
        }

        public MoveDestinationStorageMustBeLocationException()
        {
        }
    }
}
