/*
 * Represents the finish-empty-container-during-picking business error as a sealed type with a
 * constant code and an argument-free resource from IntegrationLogDescriptionFormattableResource.
 */
using EasyStorage.Common.Models;
using EasyStorage.Common.Modules.Configuration.Integration.Resources;

namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public sealed class CannotFinishEmptyContainerDuringPickingException : BusinessException
{
    public override string ErrorCode => "cannot_finish_empty_container_during_picking";

    public override FormattableResource CreateResource()
    {
        return IntegrationLogDescriptionFormattableResource.GetCannotFinishEmptyContainerDuringPicking();
    }
}
