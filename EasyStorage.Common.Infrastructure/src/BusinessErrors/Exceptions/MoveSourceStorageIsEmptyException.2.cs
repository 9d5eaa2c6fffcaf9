/*
 * Stateless business error whose constant code move_source_storage_is_empty and parameterless
 * description lookup give no detail about which storage was empty.
 */
using EasyStorage.Common.Models;
using EasyStorage.Common.Modules.Configuration.Integration.Resources;

namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions
{
    public sealed class MoveSourceStorageIsEmptyException : BusinessException
    {
        public override string ErrorCode => "move_source_storage_is_empty";

        public override FormattableResource CreateResource()
        {
            return IntegrationLogDescriptionFormattableResource.GetMoveSourceStorageIsEmpty();
        }
        
        public MoveSourceStorageIsEmptyException()
        {
        }
    }
}
