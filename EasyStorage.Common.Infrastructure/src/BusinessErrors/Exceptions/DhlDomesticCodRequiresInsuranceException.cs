/*
 * Detail-free courier error: domestic cash on delivery requires insurance.
 */
namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public sealed class DhlDomesticCodRequiresInsuranceException : BusinessException
{
    public override string ErrorCode => "dhl_domestic_cod_requires_insurance";
}
