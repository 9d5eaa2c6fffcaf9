/*
 * Detail-free error: a storage lacks enough available stock.
 */
namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public sealed class NotEnoughStockAvailableInStorageException : BusinessException
{
    public override string ErrorCode => "not_enough_stock_available_in_storage";
}
