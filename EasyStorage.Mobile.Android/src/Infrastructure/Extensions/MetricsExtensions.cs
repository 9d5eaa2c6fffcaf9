/*
 * Converts dp to pixels using the system display density; the int version truncates, so 10 dp at
 * density 2.75 gives 27.
 */
using Android.Content.Res;

namespace EasyStorage.Mobile.Android.Infrastructure.Extensions;

public static class MetricsExtensions
{
    public static float DpToPx(this float dp)
    {
        return global::Android.Content.Res.Resources.System!.DisplayMetrics!.Density * dp;
    }

    public static int DpToPx(this int dp)
    {
        return (int)(global::Android.Content.Res.Resources.System!.DisplayMetrics!.Density * dp);
    }
}
