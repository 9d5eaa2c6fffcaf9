/*
 * Detail-free error: a product conversion request changes nothing.
 */
namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public sealed class ConvertProductNoChangesException : BusinessException
{
    public override string ErrorCode => "convert_product_no_changes";
}
