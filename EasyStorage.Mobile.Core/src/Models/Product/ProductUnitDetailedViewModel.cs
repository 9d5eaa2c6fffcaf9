/*
 * Carries a product unit's quantity limit together with text descriptions of the unit, its type
 * and that type's weight limit.
 */
namespace EasyStorage.Mobile.Core.Models.Product;

public class ProductUnitDetailedViewModel
{
    public int QuantityLimit { get; set; }
    public string UnitDescription { get; set; }
    public string UnitTypeDescription { get; set; }
    public string UnitTypeWeightLimitDescription { get; set; }
}
