/*
 * Courier error for failed shipment creation; Error carries the reason text.
 */
namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public sealed class DhlShipmentCreationFailedException : BusinessException
{
    public override string ErrorCode => "dhl_shipment_creation_failed";
    /// <summary>
    /// The null! initializer only suppresses the nullable warning, so the parameterless constructor
    /// leaves Error null.
    /// </summary>
    public string Error { get; set; } = null!;

    public DhlShipmentCreationFailedException()
    { }

    public DhlShipmentCreationFailedException(string error) : this() => Error = error;
}
