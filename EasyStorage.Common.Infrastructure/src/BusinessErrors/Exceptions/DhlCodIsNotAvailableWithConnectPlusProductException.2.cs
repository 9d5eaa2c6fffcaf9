/*
 * Represents the Dhl Cod-not-available-with-Connect-Plus-product business error as a sealed type
 * with a constant code and an expression-bodied, argument-free resource.
 */
using EasyStorage.Common.Models;
using EasyStorage.Common.Modules.Configuration.Integration.Resources;

namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public sealed class DhlCodIsNotAvailableWithConnectPlusProductException : BusinessException
{
    public override string ErrorCode => "dhl_cod_is_not_available_with_connect_plus_product";

    public override FormattableResource CreateResource() => IntegrationLogDescriptionFormattableResource.GetDhlCodIsNotAvailableWithConnectPlusProduct();
}
