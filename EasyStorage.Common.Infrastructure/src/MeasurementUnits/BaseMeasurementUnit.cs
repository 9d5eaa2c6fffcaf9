/*
 * Base for measurement values stored as a number plus a scale factor, where value times scale
 * gives the amount in a shared base unit. Factory methods build a derived unit either from an
 * explicit scale or from a scale looked up by id in the stock measurement unit list. A null input
 * value yields null instead of a unit.
 */
using System;
using System.Linq;

namespace EasyStorage.Common.Infrastructure.MeasurementUnits;

public abstract class BaseMeasurementUnit
{
    protected decimal Value { get; set; }
    protected decimal Scale { get; set; }
    
    public bool IsZero => Value == decimal.Zero;

    protected decimal ConvertToDestinationUnit(decimal destinationUnitScale)
    {
        // Moves through the base unit: for example, Value 50 with Scale 0.1 converted to a unit of
        // scale 100 gives 50 * 0.1 / 100 = 0.05.
        return (Value * Scale) / destinationUnitScale;
    }
    
    public static TMeasurementValue FromAny<TMeasurementValue>(decimal? value, decimal scale) where TMeasurementValue : BaseMeasurementUnit, new()
    {
        if (value is null)
        {
            return default;
        }
        
        return new TMeasurementValue
        {
            Value = (decimal)value,
            Scale = scale
        };
    }

    public static TMeasurementValue FromDictionary<TMeasurementValue>(decimal value, int measurementUnitId) where TMeasurementValue : BaseMeasurementUnit, new()
    {
        var measurementUnit = Modules.Stock.MeasurementUnit.MeasurementUnits.GetAll().FirstOrDefault(x => x.Id == measurementUnitId);

        if (measurementUnit is null)
        {
            // An unknown id throws rather than falling back to any scale.
            throw new InvalidOperationException($"{measurementUnitId} is not a valid measurement unit id.");
        }
            
        return new TMeasurementValue
        {
            Value = value,
            Scale = measurementUnit.Scale
        };
    }

    public static TMeasurementValue FromDictionary<TMeasurementValue>(decimal? value, int measurementUnitId) where TMeasurementValue : BaseMeasurementUnit, new()
    {
        if (value is null)
        {
            return default;
        }
        
        return FromDictionary<TMeasurementValue>(value.Value, measurementUnitId);
    }
}
