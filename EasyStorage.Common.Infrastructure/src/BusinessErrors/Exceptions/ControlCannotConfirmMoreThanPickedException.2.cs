/*
 * Represents the control-confirms-more-than-picked business error as a sealed type with a constant
 * code and an argument-free resource from IntegrationLogDescriptionFormattableResource.
 */
using EasyStorage.Common.Models;
using EasyStorage.Common.Modules.Configuration.Integration.Resources;

namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public sealed class ControlCannotConfirmMoreThanPickedException : BusinessException
{
    public override string ErrorCode => "control_cannot_confirm_more_than_picked";

    public override FormattableResource CreateResource()
    {
        return IntegrationLogDescriptionFormattableResource.GetControlCannotConfirmMoreThanPicked();
    }
}
