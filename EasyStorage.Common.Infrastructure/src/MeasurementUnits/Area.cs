/*
 * Holds an area as square centimetres; multiplying it by a Size converts the size to centimetres
 * and yields a Volume in cubic centimetres.
 */
namespace EasyStorage.Common.Infrastructure.MeasurementUnits;

public readonly struct Area
{
    private readonly decimal _cm2;

    private Area(decimal cm2)
    {
        _cm2 = cm2;
    }
    
    public decimal ToCm2()
    {
        return _cm2;
    }
    
    public static Area FromCm2(decimal cm2)
    {
        return new Area(cm2);
    }

    public static Volume operator *(Area area, Size size)
    {
        return Volume.FromCm3(area._cm2 * size.ToCentimetre());
    }
}
