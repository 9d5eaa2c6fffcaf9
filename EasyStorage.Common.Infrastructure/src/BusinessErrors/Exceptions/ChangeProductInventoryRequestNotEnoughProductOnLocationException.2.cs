/*
 * Represents the change-inventory-request-with-too-little-product-on-location business error as a
 * sealed type with a constant code and an argument-free resource from
 * IntegrationLogDescriptionFormattableResource.
 */
using EasyStorage.Common.Models;
using EasyStorage.Common.Modules.Configuration.Integration.Resources;

namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public sealed class ChangeProductInventoryRequestNotEnoughProductOnLocationException : BusinessException
{
    public override string ErrorCode => "change_product_inventory_request_not_enough_product_on_location";

    public override FormattableResource CreateResource()
    {
        return IntegrationLogDescriptionFormattableResource.GetChangeProductInventoryRequestNotEnoughProductOnLocation();
    }
}
