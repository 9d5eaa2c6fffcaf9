/*
 * Represents the Dhl domestic Cod-requires-insurance business error as a sealed type with a
 * constant code and an argument-free resource from IntegrationLogDescriptionFormattableResource.
 */
using EasyStorage.Common.Models;
using EasyStorage.Common.Modules.Configuration.Integration.Resources;

namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public sealed class DhlDomesticCodRequiresInsuranceException : BusinessException
{
    public override string ErrorCode => "dhl_domestic_cod_requires_insurance";

    public override FormattableResource CreateResource()
    {
        return IntegrationLogDescriptionFormattableResource.GetDhlDomesticCodRequiresInsurance();
    }
}
