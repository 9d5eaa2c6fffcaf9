/*
 * Represents a business error that carries no data: ErrorCode is a constant snake_case key, and
 * CreateResource builds the readable text through a parameterless call to
 * IntegrationLogDescriptionFormattableResource, so every instance reports the same code and
 * message.
 */
using EasyStorage.Common.Models;
using EasyStorage.Common.Modules.Configuration.Integration.Resources;

namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions
{
    public sealed class ExternalIntegrationWmsStateFieldDoesNotExistException : BusinessException
    {
        public override string ErrorCode => "external_integration_wms_state_field_does_not_exist";

        public override FormattableResource CreateResource()
        {
            return IntegrationLogDescriptionFormattableResource.GetExternalIntegrationWmsStateFieldDoesNotExist();
        }

        public ExternalIntegrationWmsStateFieldDoesNotExistException()
        {
        }
    }
}
