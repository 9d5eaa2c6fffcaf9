/*
 * Detail-free error whose code reports an invalid sale value.
 */
namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public sealed class InvalidSaleValueException : BusinessException
{
    public override string ErrorCode => "invalid_sale_value";
}
