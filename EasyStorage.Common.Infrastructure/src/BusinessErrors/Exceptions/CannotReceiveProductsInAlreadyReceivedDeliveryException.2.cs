/*
 * Represents the receive-products-in-already-received-delivery business error as a sealed type
 * with a constant code and an argument-free resource from
 * IntegrationLogDescriptionFormattableResource.
 */
using EasyStorage.Common.Models;
using EasyStorage.Common.Modules.Configuration.Integration.Resources;

namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public sealed class CannotReceiveProductsInAlreadyReceivedDeliveryException : BusinessException
{
    public override string ErrorCode => "cannot_receive_products_in_already_received_delivery";

    public override FormattableResource CreateResource()
    {
        return IntegrationLogDescriptionFormattableResource.GetCannotReceiveProductsInAlreadyReceivedDelivery();
    }
}
