/*
 * Detail-free courier error: the international shipping product is not configured.
 */
namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public sealed class DhlInternationalProductNotConfiguredException : BusinessException
{
    public override string ErrorCode => "dhl_international_product_not_configured";
}
