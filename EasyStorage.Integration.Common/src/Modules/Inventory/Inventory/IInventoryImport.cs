/*
 * Mutable contract for one stock count: a location, a product and an integer quantity.
 */
namespace EasyStorage.Integration.Common.Modules.Inventory.Inventory
{
    public interface IInventoryImport
    {
        string LocationReference { get; set; }
        string ProductReference { get; set; }
        int Quantity { get; set; }
    }
}
