/*
 * Represents a length as a value with a scale relative to centimetres: millimetre 0.1, centimetre
 * 1 and metre 100. The factory methods set Value and Scale through the base class, and conversions
 * divide the centimetre amount by the target scale. Addition, subtraction and comparisons work on
 * the raw values when both scales match. Otherwise they convert both sides to centimetres first,
 * so mixed-unit results come back in centimetres. Multiplying two sizes gives an Area in square
 * centimetres.
 */
namespace EasyStorage.Common.Infrastructure.MeasurementUnits;

public class Size : BaseMeasurementUnit
{
    private static readonly decimal MillimetreScale = 0.1m;
    private static readonly decimal MetreScale = 100m;
    private static readonly decimal CentimetreScale = 1m;
    
    /// <summary>
    /// Accepts any scale expressed relative to centimetres; a null value returns null.
    /// </summary>
    public static Size FromAny(decimal? value, decimal scale)
    {
        return FromAny<Size>(value, scale);
    }
    
    public static Size FromMillimetre(decimal millimetre)
    {
        return FromAny<Size>(millimetre, MillimetreScale);
    }
    
    public static Size FromMetre(decimal metre)
    {
        return FromAny<Size>(metre, MetreScale);
    }
    
    public static Size FromCentimetre(decimal centimetre)
    {
        return FromAny<Size>(centimetre, CentimetreScale);
    }

    public decimal ToMetre()
    {
        return ConvertToDestinationUnit(MetreScale);
    }

    public decimal ToCentimetre()
    {
        return ConvertToDestinationUnit(CentimetreScale);
    }

    public decimal ToMillimetre()
    {
        return ConvertToDestinationUnit(MillimetreScale);
    }
    
    public static Size operator +(Size size1, Size size2)
    {
        // With equal scales the result keeps that scale, e.g. 2 m + 3 m gives Value 5 with Scale
        // 100.
        if (size1.Scale == size2.Scale)
        {
            return new Size
            {
                Value = size1.Value + size2.Value,
                Scale = size1.Scale
            };
        }

        // With mixed scales, 1 m + 50 mm becomes 100 + 5 = 105 with centimetre scale.
        var centimetreSum = size1.ToCentimetre() + size2.ToCentimetre();
            
        return new Size
        {
            Value = centimetreSum,
            Scale = CentimetreScale
        };
    }
    
    public static Size operator -(Size size1, Size size2)
    {
        if (size1.Scale == size2.Scale)
        {
            return new Size
            {
                Value = size1.Value - size2.Value,
                Scale = size1.Scale
            };
        }

        // Mixed scales are subtracted in centimetres, e.g. 10 mm - 1 cm gives 1 - 1 = 0 cm; the
        // result can go negative.
        var centimetreSum = size1.ToCentimetre() - size2.ToCentimetre();
            
        return new Size
        {
            Value = centimetreSum,
            Scale = CentimetreScale
        };
    }
    
    public static Area operator *(Size size1, Size size2)
    {
        // Example: 2 m by 50 cm gives 200 * 50 = 10000 cm².
        return Area.FromCm2(size1.ToCentimetre() * size2.ToCentimetre());
    }
    
    public static bool operator <(Size size1, Size size2)
    {
        // Comparing raw values is only valid because the scales are equal; the other three
        // comparison operators use the same shortcut.
        if (size1.Scale == size2.Scale)
        {
            return size1.Value < size2.Value;
        }

        var size1Centimetre = size1.ToCentimetre();
        var size2Centimetre = size2.ToCentimetre();

        return size1Centimetre < size2Centimetre;
    }
    
    public static bool operator >(Size size1, Size size2)
    {
        if (size1.Scale == size2.Scale)
        {
            return size1.Value > size2.Value;
        }

        var size1Centimetre = size1.ToCentimetre();
        var size2Centimetre = size2.ToCentimetre();

        return size1Centimetre > size2Centimetre;
    }
    
    public static bool operator <=(Size size1, Size size2)
    {
        if (size1.Scale == size2.Scale)
        {
            return size1.Value <= size2.Value;
        }

        var size1Centimetre = size1.ToCentimetre();
        var size2Centimetre = size2.ToCentimetre();

        return size1Centimetre <= size2Centimetre;
    }
    
    public static bool operator >=(Size size1, Size size2)
    {
        if (size1.Scale == size2.Scale)
        {
            return size1.Value >= size2.Value;
        }

        var size1Centimetre = size1.ToCentimetre();
        var size2Centimetre = size2.ToCentimetre();

        return size1Centimetre >= size2Centimetre;
    }
}
