/*
 * Stores a weight as a Value and a Scale, where the Scale is one unit's size in kilograms: 1 for
 * kg, 0.001 for g and 0.000001 for mg. The factories set the scale. The To methods multiply into
 * kilograms and then divide by the target scale. The operators work on raw values when both scales
 * match and on kilograms otherwise.
 */
using Newtonsoft.Json;

namespace EasyStorage.Common.Infrastructure.MeasurementUnits;

public class Weight : BaseMeasurementUnit
{
    private static readonly decimal GramScale = 0.001m;
    private static readonly decimal KgScale = 1m;
    private static readonly decimal MiliGramScale = 0.000001m;
    public static Weight Zero => FromKg(decimal.Zero);

    public static Weight FromAny(decimal? value, decimal scale)
    {
        return FromAny<Weight>(value, scale);
    }

    public static Weight FromGram(decimal gram)
    {
        return FromAny<Weight>(gram, 0.001m);
    }

    public static Weight FromKg(decimal kg)
    {
        return FromAny<Weight>(kg, 1m);
    }

    public static Weight FromMiligram(decimal miligram)
    {
        return FromAny<Weight>(miligram, 0.000001m);
    }

    public decimal ToKg()
    {
        return Value * Scale / 1m;
    }

    public decimal ToGram()
    {
        // For example, 2 kg gives 2 * 1 / 0.001 = 2000 g, and 1500 mg gives 1500 * 0.000001 /
        // 0.001 = 1.5 g.
        return Value * Scale / 0.001m;
    }

    public decimal ToMiliGram()
    {
        return Value * Scale / 0.000001m;
    }

    public static Weight operator +(Weight weight1, Weight weight2)
    {
        // With equal scales the sum keeps that scale, so 200 g + 300 g = 500 g.
        if (weight1.Scale == weight2.Scale)
        {
            return new Weight
            {
                Value = weight1.Value + weight2.Value,
                Scale = weight1.Scale
            };
        }

        // With mixed scales both sides are converted to kilograms: 500 g + 1 kg gives 1.5 with
        // Scale 1.
        var value = weight1.ToKg() + weight2.ToKg();
        return new Weight
        {
            Value = value,
            Scale = KgScale
        };
    }

    public static Weight operator -(Weight weight1, Weight weight2)
    {
        if (weight1.Scale == weight2.Scale)
        {
            return new Weight
            {
                Value = weight1.Value - weight2.Value,
                Scale = weight1.Scale
            };
        }

        // For example, 1 kg - 200 g gives 0.8 kg, and a result below zero is kept as it is.
        var value = weight1.ToKg() - weight2.ToKg();
        return new Weight
        {
            Value = value,
            Scale = KgScale
        };
    }

    public static bool operator >(Weight weight1, Weight weight2)
    {
        // With mixed scales, comparing 1 kg with 999 g compares 1 with 0.999.
        return weight1.Scale == weight2.Scale ? weight1.Value > weight2.Value : weight1.ToKg() > weight2.ToKg();
    }

    public static bool operator <(Weight weight1, Weight weight2)
    {
        return weight1.Scale == weight2.Scale ? weight1.Value < weight2.Value : weight1.ToKg() < weight2.ToKg();
    }

    public static bool operator <=(Weight weight1, Weight weight2)
    {
        return weight1.Scale == weight2.Scale ? weight1.Value <= weight2.Value : weight1.ToKg() <= weight2.ToKg();
    }

    public static bool operator >=(Weight weight1, Weight weight2)
    {
        return weight1.Scale == weight2.Scale ? weight1.Value >= weight2.Value : weight1.ToKg() >= weight2.ToKg();
    }

    public static Weight operator *(Weight weight, int count)
    {
        // The scale is kept, so 250 g * 4 gives 1000 g, not 1 kg.
        return FromAny(weight.Value * count, weight.Scale);
    }
}
