/*
 * What a measurement unit measures, in the order the units in MeasurementUnits first use them.
 */
namespace EasyStorage.Common.Modules.Stock.MeasurementUnit;

public enum MeasurementUnitType
{
    Product = 0,
    Volume = 1,
    Size = 2,
    Weight = 3
}
