/*
 * Declares no members; implementers only gain the type as a marker.
 */
namespace EasyStorage.Integration.Common.Modules.Purchase.Purchase
{
    public interface IPurchaseStockItemImport
    {
    }
}
