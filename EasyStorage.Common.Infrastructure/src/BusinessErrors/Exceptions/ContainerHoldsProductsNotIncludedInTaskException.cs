/*
 * Detail-free error: a container holds products that its task does not include.
 */
namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public sealed class ContainerHoldsProductsNotIncludedInTaskException : BusinessException
{
    public override string ErrorCode => "container_holds_products_not_included_in_task";
}
