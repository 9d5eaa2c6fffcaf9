/*
 * Converts a dimension resource to density-independent pixels using the current top activity's
 * resources, and returns 0 when no activity or resources are available.
 */
using Android.Content.Res;
using EasyStorage.Mobile.Core.Infrastructure.Dimensions;
using MvvmCross.Platforms.Android;

namespace EasyStorage.Mobile.Android.Infrastructure.Dimensions;

public class DeviceDimensionService : IDeviceDimensionService
{
    private readonly IMvxAndroidCurrentTopActivity _currentTopActivity;
    
    public DeviceDimensionService(IMvxAndroidCurrentTopActivity currentTopActivity)
    {
        _currentTopActivity = currentTopActivity;
    }

    public int GetDimensionInDp(int dimension)
    {
        if (_currentTopActivity?.Activity?.ApplicationContext?.Resources is not null)
        {
            var pixelDimension = _currentTopActivity.Activity?.ApplicationContext?.Resources?.GetDimension(dimension);
            var density = global::Android.Content.Res.Resources.System?.DisplayMetrics?.Density ?? 1;

            // GetDimension yields pixels, and dividing by the density gives dp, truncated by the
            // cast: 42 px at density 2.75 is 15.27, which gives 15.
            var dpDimension = (int?)(pixelDimension / density);

            if (dpDimension is not null)
            {
                return dpDimension.Value;
            }
        }

        return 0;
    }
}
