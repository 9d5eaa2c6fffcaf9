/*
 * Sealed, data-free business error whose overrides both return constants: a fixed snake_case code
 * and the text from a parameterless resource method.
 */
using EasyStorage.Common.Models;
using EasyStorage.Common.Modules.Configuration.Integration.Resources;

namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions
{
    public sealed class InvalidSaleValueException : BusinessException
    {
        public override string ErrorCode => "invalid_sale_value";

        public override FormattableResource CreateResource()
        {
            return IntegrationLogDescriptionFormattableResource.GetInvalidSaleValue();
        }

        public InvalidSaleValueException()
        {
        }
    }
}
