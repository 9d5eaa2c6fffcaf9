/*
 * Detail-free error: the scanned product id differs from the task's product id.
 */
namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public sealed class ScannedProductIdDoesNotMatchWithProductIdInTaskException : BusinessException
{
    public override string ErrorCode => "scanned_product_id_does_not_match_with_product_id_in_task";
}
