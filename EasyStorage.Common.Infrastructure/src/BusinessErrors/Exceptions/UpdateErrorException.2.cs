/*
 * Generic update failure with a constant code and a description that needs no arguments. The class
 * is not sealed, so more specific update errors may derive from it.
 */
using EasyStorage.Common.Models;
using EasyStorage.Common.Modules.Configuration.Integration.Resources;

namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions
{
    public class UpdateErrorException : BusinessException
    {
        public override string ErrorCode => "update_error";

        public UpdateErrorException()
        {
        }

        public override FormattableResource CreateResource()
        {
            return IntegrationLogDescriptionFormattableResource.GetUpdateError();
        }
    }
}
