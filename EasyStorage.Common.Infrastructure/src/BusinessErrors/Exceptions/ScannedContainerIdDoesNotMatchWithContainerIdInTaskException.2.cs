/*
 * Sealed business error for a scan that does not match the task's container. It holds neither
 * identifier, so both overrides return the same constant code and parameterless description for
 * every instance.
 */
using EasyStorage.Common.Models;
using EasyStorage.Common.Modules.Configuration.Integration.Resources;

namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions
{
    public sealed class ScannedContainerIdDoesNotMatchWithContainerIdInTaskException : BusinessException
    {
        public override string ErrorCode => "scanned_container_id_does_not_match_with_container_id_in_task";

        public override FormattableResource CreateResource()
        {
            return IntegrationLogDescriptionFormattableResource.GetScannedContainerIdDoesNotMatchWithContainerIdInTask();
        }

        public ScannedContainerIdDoesNotMatchWithContainerIdInTaskException()
        {
        }
    }
}
