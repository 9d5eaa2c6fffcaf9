/*
 * Represents the locked-container business error as a sealed type with a constant code and an
 * argument-free resource from IntegrationLogDescriptionFormattableResource.
 */
using EasyStorage.Common.Models;
using EasyStorage.Common.Modules.Configuration.Integration.Resources;

namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public sealed class ContainerIsLockedException : BusinessException
{
    public override string ErrorCode => "container_is_locked";

    public override FormattableResource CreateResource()
    {
        return IntegrationLogDescriptionFormattableResource.GetContainerIsLocked();
    }
}
