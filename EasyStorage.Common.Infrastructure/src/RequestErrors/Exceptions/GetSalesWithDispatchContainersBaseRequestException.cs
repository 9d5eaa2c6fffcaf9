/*
 * Errors for loading sales with dispatch containers: a basket cannot be controlled when it lies
 * outside the dispatch zone, or when the sale using it is cancelled. Each one exposes a fixed
 * error code.
 */
namespace EasyStorage.Common.Infrastructure.RequestErrors.Exceptions;

public abstract class GetSalesWithDispatchContainersBaseRequestException : RequestException
{
}

public sealed class BasketCannotBeControlledBecauseBasketIsOutsideDispatchZoneException : GetSalesWithDispatchContainersBaseRequestException
{
    public override string ErrorCode => "basket_cannot_be_controlled_because_basket_is_outside_dispatch_zone";
}

public sealed class BasketCannotBeControlledBecauseSaleWhereBasketIsUsedIsInCanceledStateException : GetSalesWithDispatchContainersBaseRequestException
{
    public override string ErrorCode => "basket_cannot_be_controlled_because_sale_where_basket_is_used_is_in_canceled_state";
}
