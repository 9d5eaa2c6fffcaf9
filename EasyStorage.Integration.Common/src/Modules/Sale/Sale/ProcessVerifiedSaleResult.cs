/*
 * Result of processing a verified sale: a Success flag, false by default, plus the
 * IntegrationInfoLogs list inherited from the base model.
 */
using EasyStorage.Integration.Common.Modules.Shared;
using EasyStorage.Integration.Common.Resources;

namespace EasyStorage.Integration.Common.Modules.Sale.Sale
{
    public class ProcessVerifiedSaleResult: IntegrationOperationResultBaseModel
    {
        public bool Success { get; set; }
    }
}
