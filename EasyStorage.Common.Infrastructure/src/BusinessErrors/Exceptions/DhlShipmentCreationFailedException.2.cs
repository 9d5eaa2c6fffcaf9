/*
 * Carries a Dhl shipment-creation business error with an optional Error text. The string
 * constructor sets that text and CreateResource forwards it, and it remains null after the
 * parameterless constructor.
 */
using EasyStorage.Common.Models;
using EasyStorage.Common.Modules.Configuration.Integration.Resources;

namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public sealed class DhlShipmentCreationFailedException : BusinessException
{
    public override string ErrorCode => "dhl_shipment_creation_failed";

    public DhlShipmentCreationFailedException()
    {
    }

    public string Error { get; set; }

    public DhlShipmentCreationFailedException(string error)
    {
        Error = error;
    }

    public override FormattableResource CreateResource() => IntegrationLogDescriptionFormattableResource.GetDhlShipmentCreationFailed(Error);
}
