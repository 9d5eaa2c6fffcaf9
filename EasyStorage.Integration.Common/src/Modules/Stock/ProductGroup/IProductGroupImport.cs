/*
 * Requires only a read-only string Reference from each implementer.
 */
namespace EasyStorage.Integration.Common.Modules.Stock.ProductGroup
{
    public interface IProductGroupImport
    {
        string Reference { get; }
    }
}
