/*
 * Result of a sale update, adding a Success flag to the base result model.
 */
using EasyStorage.Integration.Common.Modules.Shared;

namespace EasyStorage.Integration.Common.Modules.Sale.Sale
{
    public class UpdateSaleResult : IntegrationOperationResultBaseModel
    {
        public bool Success { get; set; }
    }
}
