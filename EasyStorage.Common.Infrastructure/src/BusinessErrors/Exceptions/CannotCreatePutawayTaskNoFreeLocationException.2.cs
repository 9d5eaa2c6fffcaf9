/*
 * Represents the putaway-task-without-free-location business error as a sealed type with a
 * constant code and an argument-free resource from IntegrationLogDescriptionFormattableResource.
 */
using EasyStorage.Common.Models;
using EasyStorage.Common.Modules.Configuration.Integration.Resources;

namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public sealed class CannotCreatePutawayTaskNoFreeLocationException : BusinessException
{
    public override string ErrorCode => "cannot_create_putaway_task_no_free_location";

    public override FormattableResource CreateResource()
    {
        return IntegrationLogDescriptionFormattableResource.GetCannotCreatePutawayTaskNoFreeLocation();
    }
}
