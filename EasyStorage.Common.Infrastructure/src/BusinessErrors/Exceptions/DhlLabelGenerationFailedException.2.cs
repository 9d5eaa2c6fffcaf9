/*
 * Carries a Dhl label-generation business error with an optional Error text. The string
 * constructor sets that text and CreateResource forwards it, and it remains null after the
 * parameterless constructor.
 */
using EasyStorage.Common.Models;
using EasyStorage.Common.Modules.Configuration.Integration.Resources;

namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public sealed class DhlLabelGenerationFailedException : BusinessException
{
    public override string ErrorCode => "dhl_label_generation_failed";
    
    public DhlLabelGenerationFailedException()
    {
    }
    
    public string Error { get; set; }

    public DhlLabelGenerationFailedException(string error)
    {
        Error = error;
    }

    public override FormattableResource CreateResource() =>
        IntegrationLogDescriptionFormattableResource.GetDhlLabelGenerationFailed(Error);
}
