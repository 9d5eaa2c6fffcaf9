/*
 * One component of a product set: the component entity and its quantity. The entity is wrapped as
 * an IImportEntity keyed by StockItemImportEntityReference, so it may be a resolved ImportEntity,
 * an ImportEntityError or an ImportEntityWarning. GetProductSetComponent returns it in a completed
 * task.
 */
using System.Threading.Tasks;
using EasyStorage.Integration.Common.Modules.Stock.Shared;
using EasyStorage.Integration.Common.Shared.ImportEntity;
using Newtonsoft.Json;

namespace EasyStorage.Integration.Common.Modules.Stock.ProductSet
{
    public class ProductSetComponentImport : IProductSetComponentImport
    {
        [JsonProperty(nameof(_productSetComponent))]
        private readonly IImportEntity<StockItemImportEntityReference> _productSetComponent;

        public ProductSetComponentImport(
            IImportEntity<StockItemImportEntityReference> productSetComponent,
            int quantity
         )
        {
            _productSetComponent = productSetComponent;
            Quantity = quantity;
        }

        public int Quantity { get; }

        public Task<IImportEntity<StockItemImportEntityReference>>
            GetProductSetComponent() => Task.FromResult(_productSetComponent);
    }
}
