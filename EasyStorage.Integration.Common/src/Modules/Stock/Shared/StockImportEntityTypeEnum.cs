/*
 * Implicit numbering gives Product the value 0 and ProductSet 1.
 */
namespace EasyStorage.Integration.Common.Modules.Stock.Shared
{
    public enum StockImportEntityTypeEnum
    {
        Product,
        ProductSet,
    }
}
