/*
 * Stateless business error for an operator task. ErrorCode is the constant
 * operator_task_already_completed and CreateResource fetches its description without arguments, so
 * no task identifier is included.
 */
using EasyStorage.Common.Models;
using EasyStorage.Common.Modules.Configuration.Integration.Resources;

namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions
{
    public sealed class OperatorTaskAlreadyCompletedException : BusinessException
    {
        public override string ErrorCode => "operator_task_already_completed";

        public override FormattableResource CreateResource()
        {
            return IntegrationLogDescriptionFormattableResource.GetOperatorTaskAlreadyCompleted();
        }

        public OperatorTaskAlreadyCompletedException()
        {
        }
    }
}
