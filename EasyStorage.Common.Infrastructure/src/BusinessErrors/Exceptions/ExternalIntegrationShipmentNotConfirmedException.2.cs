/*
 * Reports an unconfirmed external-integration shipment by an unsigned 64-bit id. The id
 * constructor chains to the parameterless one before setting ShipmentId, and CreateResource passes
 * the id as text, which is "0" when the id is unset.
 */
using EasyStorage.Common.Models;
using EasyStorage.Common.Modules.Configuration.Integration.Resources;

namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public sealed class ExternalIntegrationShipmentNotConfirmedException : BusinessException
{
    public ExternalIntegrationShipmentNotConfirmedException()
    {
    }

    public override string ErrorCode => "external_integration_shipment_not_confirmed";

    public ulong ShipmentId { get; set; }
    
    public ExternalIntegrationShipmentNotConfirmedException(ulong shipmentId) : this()
    {
        ShipmentId = shipmentId;
    }

    public override FormattableResource CreateResource()
    {
        return IntegrationLogDescriptionFormattableResource.GetExternalIntegrationShipmentNotConfirmed(ShipmentId.ToString());
    }
}
