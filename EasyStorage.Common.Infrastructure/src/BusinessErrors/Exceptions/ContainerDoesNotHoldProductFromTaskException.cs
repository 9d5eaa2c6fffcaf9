/*
 * Detail-free error: a container lacks the product its task names.
 */
namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public sealed class ContainerDoesNotHoldProductFromTaskException : BusinessException
{
    public override string ErrorCode => "container_does_not_hold_product_from_task";
}
