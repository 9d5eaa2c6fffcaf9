/*
 * Detail-free error: a delivery has no destination zone selected.
 */
namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public sealed class DeliveryDestinationZoneIsNotSelectedException : BusinessException
{
    public override string ErrorCode => "delivery_destination_zone_is_not_selected";
}
