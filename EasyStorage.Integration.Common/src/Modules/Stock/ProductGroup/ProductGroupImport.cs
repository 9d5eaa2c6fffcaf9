/*
 * Group reference and name, each trimmed in the constructor; null input stays null.
 */
namespace EasyStorage.Integration.Common.Modules.Stock.ProductGroup
{
    public class ProductGroupImport : IProductGroupImport
    {
        public string Reference { get; }
        public string Name { get; }

        public ProductGroupImport(string reference, string name)
        {
            Reference = reference?.Trim();
            Name = name?.Trim();
        }
    }
}
