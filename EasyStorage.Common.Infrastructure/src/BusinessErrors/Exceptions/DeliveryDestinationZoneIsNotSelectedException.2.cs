/*
 * Represents the unselected-delivery-destination-zone business error as a sealed type with a
 * constant code and an argument-free resource from IntegrationLogDescriptionFormattableResource.
 */
using EasyStorage.Common.Models;
using EasyStorage.Common.Modules.Configuration.Integration.Resources;

namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public sealed class DeliveryDestinationZoneIsNotSelectedException : BusinessException
{
    public override string ErrorCode => "delivery_destination_zone_is_not_selected";

    public override FormattableResource CreateResource()
    {
        return IntegrationLogDescriptionFormattableResource.GetDeliveryDestinationZoneIsNotSelected();
    }
}
