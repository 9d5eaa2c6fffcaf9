/*
 * Detail-free error: the product does not exist.
 */
namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public sealed class ProductDoesntExistException : BusinessException
{
    public override string ErrorCode => "product_doesnt_exist";
}
