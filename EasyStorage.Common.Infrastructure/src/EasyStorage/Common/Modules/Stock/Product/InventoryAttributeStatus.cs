/*
 * Result of checking one inventory attribute (a date or a text value), from no problem through
 * missing, urgent and critical to expired.
 */
namespace EasyStorage.Common.Modules.Stock.Product;

public enum InventoryAttributeStatus
{
    None = 0,
    MissingRequired = 1,
    Urgent = 2,
    Critical = 3,
    Expired = 4
}
