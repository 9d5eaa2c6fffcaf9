/*
 * Detail-free error: the external integration order is already realized.
 */
namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public sealed class ExternalIntegrationOrderAlreadyRealizedException : BusinessException
{
    public override string ErrorCode => "external_integration_order_already_realized";
}
