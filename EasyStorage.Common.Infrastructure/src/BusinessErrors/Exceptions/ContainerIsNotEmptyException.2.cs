/*
 * Represents the non-empty-container business error as a sealed type with a constant code and an
 * argument-free resource from IntegrationLogDescriptionFormattableResource.
 */
using EasyStorage.Common.Models;
using EasyStorage.Common.Modules.Configuration.Integration.Resources;

namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public sealed class ContainerIsNotEmptyException : BusinessException
{
    public override string ErrorCode => "container_is_not_empty";

    public override FormattableResource CreateResource()
    {
        return IntegrationLogDescriptionFormattableResource.GetContainerIsNotEmpty();
    }
}
