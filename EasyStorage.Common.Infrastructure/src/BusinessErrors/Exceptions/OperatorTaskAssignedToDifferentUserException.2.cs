/*
 * Business error with no properties, so it cannot say which user holds the task. It only supplies
 * a constant code and the matching description from a parameterless resource method.
 */
using EasyStorage.Common.Models;
using EasyStorage.Common.Modules.Configuration.Integration.Resources;

namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions
{
    public sealed class OperatorTaskAssignedToDifferentUserException : BusinessException
    {
        public override string ErrorCode => "operator_task_assigned_to_different_user";

        public override FormattableResource CreateResource()
        {
            return IntegrationLogDescriptionFormattableResource.GetOperatorTaskAssignedToDifferentUser();
        }

        public OperatorTaskAssignedToDifferentUserException()
        {
        }
    }
}
