/*
 * Business error that carries no task identifier. The constant ErrorCode and the parameterless
 * description lookup make every instance report the same missing-task code and text.
 */
using EasyStorage.Common.Models;
using EasyStorage.Common.Modules.Configuration.Integration.Resources;

namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions
{
    public sealed class OperatorTaskDoesntExistException : BusinessException
    {
        public override string ErrorCode => "operator_task_doesnt_exist";

        public override FormattableResource CreateResource()
        {
            return IntegrationLogDescriptionFormattableResource.GetOperatorTaskDoesntExist();
        }

        public OperatorTaskDoesntExistException()
        {
        }
    }
}
