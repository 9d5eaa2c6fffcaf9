/*
 * Detail-free courier error: cash on delivery is unavailable with the Connect Plus product.
 */
namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public sealed class DhlCodIsNotAvailableWithConnectPlusProductException : BusinessException
{
    public override string ErrorCode => "dhl_cod_is_not_available_with_connect_plus_product";
}
