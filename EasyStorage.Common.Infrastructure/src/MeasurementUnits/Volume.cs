/*
 * Holds an immutable volume in cubic centimetres as a single decimal. Addition, subtraction,
 * comparison and scaling by a count all work on that decimal. No check is applied, so negative
 * results are kept: 2 cm3 minus 5 cm3 gives -3 cm3.
 */
namespace EasyStorage.Common.Infrastructure.MeasurementUnits;

public readonly struct Volume
{
    private Volume(decimal cm3)
    {
        _cm3 = cm3;
    }

    private readonly decimal _cm3;
    public static Volume Zero => FromCm3(decimal.Zero);

    public static Volume FromCm3(decimal cm3)
    {
        return new Volume(cm3);
    }

    public static Volume operator +(Volume volume1, Volume volume2)
    {
        return FromCm3(volume1._cm3 + volume2._cm3);
    }

    public static Volume operator -(Volume volume1, Volume volume2)
    {
        return FromCm3(volume1._cm3 - volume2._cm3);
    }

    public static bool operator <(Volume volume1, Volume volume2)
    {
        return volume1._cm3 < volume2._cm3;
    }

    public static bool operator >(Volume volume1, Volume volume2)
    {
        return volume1._cm3 > volume2._cm3;
    }

    public static bool operator <=(Volume volume1, Volume volume2)
    {
        return volume1._cm3 <= volume2._cm3;
    }

    public static bool operator >=(Volume volume1, Volume volume2)
    {
        return volume1._cm3 >= volume2._cm3;
    }

    /// <summary>
    /// Multiplying 10 cm3 by 3 gives 30 cm3, and a count of zero or less is accepted.
    /// </summary>
    public static Volume operator *(Volume volume, int count)
    {
        return FromCm3(volume._cm3 * count);
    }
}
