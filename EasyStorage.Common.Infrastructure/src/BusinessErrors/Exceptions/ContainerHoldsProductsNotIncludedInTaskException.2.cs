/*
 * Represents the container-holds-products-not-in-task business error as a sealed type with a
 * constant code and an argument-free resource from IntegrationLogDescriptionFormattableResource.
 */
using EasyStorage.Common.Models;
using EasyStorage.Common.Modules.Configuration.Integration.Resources;

namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public sealed class ContainerHoldsProductsNotIncludedInTaskException : BusinessException
{
    public override string ErrorCode => "container_holds_products_not_included_in_task";

    public override FormattableResource CreateResource()
    {
        return IntegrationLogDescriptionFormattableResource.GetContainerHoldsProductsNotIncludedInTask();
    }
}
