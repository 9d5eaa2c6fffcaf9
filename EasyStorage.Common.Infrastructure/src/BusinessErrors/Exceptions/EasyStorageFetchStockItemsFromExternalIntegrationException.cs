/*
 * Error for a failed stock item fetch from the external integration, able to wrap the underlying
 * exception.
 */
namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public sealed class EasyStorageFetchStockItemsFromExternalIntegrationException : BusinessException
{
    public override string ErrorCode => "easy_storage_fetch_stock_items_from_external_integration";

    public EasyStorageFetchStockItemsFromExternalIntegrationException()
    {
    }

    /// <summary>
    /// Passes the cause's message and the cause itself to the base; a null argument throws while
    /// Message is read.
    /// </summary>
    public EasyStorageFetchStockItemsFromExternalIntegrationException(Exception innerException) : base(innerException)
    {
    }
}
