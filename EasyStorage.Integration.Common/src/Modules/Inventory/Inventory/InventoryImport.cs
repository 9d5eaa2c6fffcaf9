/*
 * Plain settable implementation with no validation. An unset Quantity reads 0 and unset references
 * read null.
 */
namespace EasyStorage.Integration.Common.Modules.Inventory.Inventory
{
    public class InventoryImport : IInventoryImport
    {
        public string LocationReference { get; set; }
        public string ProductReference { get; set; }
        public int Quantity { get; set; }
    }
}
