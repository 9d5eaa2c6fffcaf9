/*
 * Error for an external integration shipment that is not confirmed, carrying its ShipmentId.
 */
namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public sealed class ExternalIntegrationShipmentNotConfirmedException : BusinessException
{
    public ExternalIntegrationShipmentNotConfirmedException() { }

    public override string ErrorCode => "external_integration_shipment_not_confirmed";
    /// <summary>
    /// Unsigned 64-bit id; the parameterless constructor leaves it 0.
    /// </summary>
    public ulong ShipmentId { get; set; }

    public ExternalIntegrationShipmentNotConfirmedException(ulong shipmentId) : this()
    {
        ShipmentId = shipmentId;
    }
}
