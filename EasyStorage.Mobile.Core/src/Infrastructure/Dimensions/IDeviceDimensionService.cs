/*
 * Declares one conversion from an integer dimension to a density-independent pixel value, returned
 * as an int.
 */
namespace EasyStorage.Mobile.Core.Infrastructure.Dimensions;

public interface IDeviceDimensionService
{
    public int GetDimensionInDp(int dimension);
}
