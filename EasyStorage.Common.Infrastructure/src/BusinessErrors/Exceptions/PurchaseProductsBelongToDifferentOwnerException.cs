/*
 * Detail-free error: purchase products belong to a different owner.
 */
namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public sealed class PurchaseProductsBelongToDifferentOwnerException : BusinessException
{
    public override string ErrorCode => "purchase_products_belong_to_different_owner";
}
