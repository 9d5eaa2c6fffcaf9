/*
 * Business error without fields, used as a fixed signal. Both overrides return values that never
 * depend on the instance: the constant code, and the description from its parameterless resource
 * method.
 */
using EasyStorage.Common.Models;
using EasyStorage.Common.Modules.Configuration.Integration.Resources;

namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions
{
    public sealed class MoveSourceStorageAndDestinationStorageAreTheSameException : BusinessException
    {
        public override string ErrorCode => "move_source_storage_and_destination_storage_are_the_same";

        public override FormattableResource CreateResource()
        {
            return IntegrationLogDescriptionFormattableResource.GetMoveSourceStorageAndDestinationStorageAreTheSame();
        }

        public MoveSourceStorageAndDestinationStorageAreTheSameException()
        {
        }
    }
}
