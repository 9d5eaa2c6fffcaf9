/*
 * Fixed-signal business error: sealed, built without arguments, returning the constant code
 * operator_task_canceled and a description resource created with no arguments.
 */
using EasyStorage.Common.Models;
using EasyStorage.Common.Modules.Configuration.Integration.Resources;

namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions
{
    public sealed class OperatorTaskCanceledException : BusinessException
    {
        public override string ErrorCode => "operator_task_canceled";

        public override FormattableResource CreateResource()
        {
            return IntegrationLogDescriptionFormattableResource.GetOperatorTaskCanceled();
        }

        public OperatorTaskCanceledException()
        {
        }
    }
}
