/*
 * Represents the unconfigured-Dhl-international-product business error as a sealed type with a
 * constant code and an expression-bodied, argument-free resource.
 */
using EasyStorage.Common.Models;
using EasyStorage.Common.Modules.Configuration.Integration.Resources;

namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public sealed class DhlInternationalProductNotConfiguredException : BusinessException
{
    public override string ErrorCode => "dhl_international_product_not_configured";

    public override FormattableResource CreateResource() => IntegrationLogDescriptionFormattableResource.GetDhlInternationalProductNotConfigured();
}
