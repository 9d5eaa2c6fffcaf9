/*
 * Detail-free error: a product conversion must cover the whole inventory.
 */
namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public sealed class ConvertProductWholeInventoryRequiredException : BusinessException
{
    public override string ErrorCode => "convert_product_whole_inventory_required";
}
