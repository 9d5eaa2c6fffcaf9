/*
 * Represents the container-does-not-hold-product-from-task business error as a sealed type with a
 * constant code and an argument-free resource from IntegrationLogDescriptionFormattableResource.
 */
using EasyStorage.Common.Models;
using EasyStorage.Common.Modules.Configuration.Integration.Resources;

namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public sealed class ContainerDoesNotHoldProductFromTaskException : BusinessException
{
    public override string ErrorCode => "container_does_not_hold_product_from_task";

    public override FormattableResource CreateResource()
    {
        return IntegrationLogDescriptionFormattableResource.GetContainerDoesNotHoldProductFromTask();
    }
}
