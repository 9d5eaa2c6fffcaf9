/*
 * Stateless business error. ErrorCode is the constant operator_task_is_pending_for_source_storage,
 * and CreateResource returns the description from its parameterless resource method, naming
 * neither the task nor the storage.
 */
using EasyStorage.Common.Models;
using EasyStorage.Common.Modules.Configuration.Integration.Resources;

namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions
{
    public sealed class OperatorTaskIsPendingForSourceStorageException : BusinessException
    {
        public override string ErrorCode => "operator_task_is_pending_for_source_storage";

        public override FormattableResource CreateResource()
        {
            return IntegrationLogDescriptionFormattableResource.GetOperatorTaskIsPendingForSourceStorage();
        }

        public OperatorTaskIsPendingForSourceStorageException()
        {
        }
    }
}
