/*
 * Signals a failure while fetching stock items from an external integration. It is thrown either
 * bare or wrapping the caught exception, whose message the BusinessException constructor adopts.
 * Both forms return the same argument-free resource, so any wrapped details reach only the
 * exception chain.
 */
using System;
using EasyStorage.Common.Models;
using EasyStorage.Common.Modules.Configuration.Integration.Resources;

namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public sealed class EasyStorageFetchStockItemsFromExternalIntegrationException : BusinessException
{
    public override string ErrorCode => "easy_storage_fetch_stock_items_from_external_integration";
    
    public EasyStorageFetchStockItemsFromExternalIntegrationException()
    {
    }

    public EasyStorageFetchStockItemsFromExternalIntegrationException(Exception innerException) 
        : base(innerException)
    {
    }

    public override FormattableResource CreateResource()
    {
        return IntegrationLogDescriptionFormattableResource.GetEasyStorageFetchStockItemsFromExternalIntegration();
    }
}
