/*
 * Detail-free error whose code rejects receiving products into an already received delivery.
 */
namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public sealed class CannotReceiveProductsInAlreadyReceivedDeliveryException : BusinessException
{
    public override string ErrorCode => "cannot_receive_products_in_already_received_delivery";
}
