/*
 * Holds one unit's data and, given a unit id, tells whether product lines in that unit may be
 * split or merged and returns the unit's localized name from the MeasurementUnits catalogue.
 */
using System.Linq;

namespace EasyStorage.Common.Modules.Stock.MeasurementUnit;

public class MeasurementUnit
{
    public int Id { get; init; }
    public string Name { get; init; }
    public string Symbol { get; init; }
    public MeasurementUnitType Type { get;init; }
    public bool IsBase { get; init; }
    public decimal Scale { get; init; }
    public string DefaultPossibleValues { get; init; }
    
    /// <summary>
    /// Both this list and the merge list below hold only ProductEach (id 1). A new array is built
    /// on every read.
    /// </summary>
    private static int[] ProductMeasurementUnitIdsThatMayBeSplit =>
        new[] {MeasurementUnits.ProductEach.Id};
    
    private static int[] ProductMeasurementUnitIdsThatMayBeMerged =>
        new[] {MeasurementUnits.ProductEach.Id};

    public static bool CanSplitProduct(int productMeasurementUnitId)
    {
        return ProductMeasurementUnitIdsThatMayBeSplit.Contains(productMeasurementUnitId);
    }
    
    public static bool CanMergeProduct(int productMeasurementUnitId)
    {
        return ProductMeasurementUnitIdsThatMayBeMerged.Contains(productMeasurementUnitId);
    }

    public static string Localize(int id)
    {
        // First throws for an id that GetAll lacks. Name is the resource key, so ids 2 and 7 both
        // look up Metre and get the same text.
        return Resources.ProductMeasurementUnits.ResourceManager.GetString(MeasurementUnits.GetAll().First(x => x.Id == id).Name);
    }
}
