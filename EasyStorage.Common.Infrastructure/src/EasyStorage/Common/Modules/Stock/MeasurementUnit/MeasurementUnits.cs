/*
 * A fixed catalogue of thirteen units, each a static property, which GetAll lists together. In the
 * Volume, Size and Weight groups, one unit is IsBase with Scale 1, and each other unit gives its
 * size in that base unit. Only the Product units set DefaultPossibleValues, a list of accepted
 * spellings separated by a comma and a space. The other units leave it null.
 */
using System.Collections.Generic;

namespace EasyStorage.Common.Modules.Stock.MeasurementUnit;

/// <summary>
/// Each property builds a new instance on every read, so two reads of the same unit are not
/// reference-equal. Compare units by Id.
/// </summary>
public class MeasurementUnits
{
    // Product
    public static MeasurementUnit ProductEach => new MeasurementUnit
    {
        Id = 1,
        Name = "Each",
        Symbol = "piece",
        Type = MeasurementUnitType.Product,
        IsBase = false,
        Scale = 1,
        DefaultPossibleValues = "piece, szt, .szt, szt., sztuka, kart, kpl, kpl., kom, kom., para, par, par., pa, pa."
    };

    /// <summary>
    /// Has the same Name (Metre) and Symbol (m) as SizeMetre (id 7), so Localize returns the same
    /// text for both. Only Id and Type tell them apart.
    /// </summary>
    public static MeasurementUnit ProductMeter => new MeasurementUnit
    {
        Id = 2,
        Name = "Metre",
        Symbol = "m",
        Type = MeasurementUnitType.Product,
        IsBase = false,
        Scale = 1,
        DefaultPossibleValues = "m, .m, m., metr, mb, .mb, mb., m.b, m.b., metr b, metr b."
    };

    // Volume
    public static MeasurementUnit VolumeLitre => new MeasurementUnit
    {
        Id = 3,
        Name = "Litre",
        Symbol = "l",
        Type = MeasurementUnitType.Volume,
        IsBase = true,
        Scale = 1
    };
    /// <summary>
    /// Scale 0.001: 250 ml is 250 × 0.001 = 0.25 litre.
    /// </summary>
    public static MeasurementUnit VolumeMillilitre => new MeasurementUnit
    {
        Id = 4,
        Name = "Millilitre",
        Symbol = "ml",
        Type = MeasurementUnitType.Volume,
        IsBase = false,
        Scale = 0.001M
    };
    /// <summary>
    /// Scale 1000: 2 m3 is 2000 litres.
    /// </summary>
    public static MeasurementUnit VolumeCubicMetre => new MeasurementUnit
    {
        Id = 5,
        Name = "CubicMetre",
        Symbol = "m3",
        Type = MeasurementUnitType.Volume,
        IsBase = false,
        Scale = 1000
    };

    // Size
    public static MeasurementUnit SizeCentimetre => new MeasurementUnit
    {
        Id = 6,
        Name = "Centimetre",
        Symbol = "cm",
        Type = MeasurementUnitType.Size,
        IsBase = true,
        Scale = 1
    };
    /// <summary>
    /// Scale 100 against the centimetre base: 1.5 m is 150 cm.
    /// </summary>
    public static MeasurementUnit SizeMetre => new MeasurementUnit
    {
        Id = 7,
        Name = "Metre",
        Symbol = "m",
        Type = MeasurementUnitType.Size,
        IsBase = false,
        Scale = 100
    };
    /// <summary>
    /// Scale 0.1: 25 mm is 2.5 cm.
    /// </summary>
    public static MeasurementUnit SizeMillimetre => new MeasurementUnit
    {
        Id = 8,
        Name = "Millimetre",
        Symbol = "mm",
        Type = MeasurementUnitType.Size,
        IsBase = false,
        Scale = 0.1M
    };

    // Weight
    public static MeasurementUnit WeightKilogram => new MeasurementUnit
    {
        Id = 9,
        Name = "Kilogram",
        Symbol = "kg",
        Type = MeasurementUnitType.Weight,
        IsBase = true,
        Scale = 1
    };
    
    /// <summary>
    /// Scale 0.001: 500 g is 0.5 kg.
    /// </summary>
    public static MeasurementUnit WeightGram => new MeasurementUnit
    {
        Id = 10,
        Name = "Gram",
        Symbol = "g",
        Type = MeasurementUnitType.Weight,
        IsBase = false,
        Scale = 0.001M
    };
    
    /// <summary>
    /// Scale 0.000001: 1000 mg is 0.001 kg.
    /// </summary>
    public static MeasurementUnit WeightMilligram => new MeasurementUnit
    {
        Id = 11,
        Name = "Milligram",
        Symbol = "mg",
        Type = MeasurementUnitType.Weight,
        IsBase = false,
        Scale = 0.000001M
    };
    
    #region Additional Product Measurement Units

    /// <summary>
    /// Has the same Name and Symbol as WeightKilogram (id 9), but it is a Product unit, marked
    /// IsBase, with its own accepted spellings.
    /// </summary>
    public static MeasurementUnit ProductKilogram => new MeasurementUnit
    {
        Id = 12,
        Name = "Kilogram",
        Symbol = "kg",
        Type = MeasurementUnitType.Product,
        IsBase = true,
        Scale = 1,
        DefaultPossibleValues = "kg, .kg, kg., kilogram"
    };
    /// <summary>
    /// Marked IsBase with Scale 100. DefaultPossibleValues lists its accepted spellings.
    /// </summary>
    public static MeasurementUnit ProductSquareMeter => new MeasurementUnit
    {
        Id = 13,
        Name = "SquareMeter",
        Symbol = "m2",
        Type = MeasurementUnitType.Product,
        IsBase = true,
        Scale = 100,
        DefaultPossibleValues = "m2, .m2, m2., m.kw, m.kw., metr kwadratowy"
    };
    #endregion
    
    /// <summary>
    /// Returns a new list on every call, built from fresh instances in id order 1 to 13. Localize
    /// searches this list by Id, so each Id must stay unique.
    /// </summary>
    public static IReadOnlyList<MeasurementUnit> GetAll()
    {
        return new List<MeasurementUnit>
        {
            ProductEach,
            ProductMeter,
            
            VolumeLitre,
            VolumeMillilitre,
            VolumeCubicMetre,
            
            SizeCentimetre,
            SizeMetre,
            SizeMillimetre,
            
            WeightKilogram,
            WeightGram,
            WeightMilligram,
            
            ProductKilogram,
            ProductSquareMeter
        };
    }
}
