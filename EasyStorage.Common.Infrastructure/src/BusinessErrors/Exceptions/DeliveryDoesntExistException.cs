/*
 * Detail-free error whose code reports a missing delivery.
 */
namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public sealed class DeliveryDoesntExistException : BusinessException
{
    public override string ErrorCode => "delivery_doesnt_exist";
}
