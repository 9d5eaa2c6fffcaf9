/*
 * Resolves color resources, converts colors from System.Drawing to Android, and lightens or
 * darkens a color by scaling its HSV value and, optionally, its saturation.
 */
using Android.Content;
using AndroidX.Core.Content;

namespace EasyStorage.Mobile.Android.Infrastructure.Extensions;

public static class ColorExtensions
{
    public static global::Android.Graphics.Color GetColorFromResource(this int colorResourceId, Context context)
    {
        return new global::Android.Graphics.Color(ContextCompat.GetColor(context, colorResourceId));
    }

    public static global::Android.Graphics.Color MakeLighter(this global::Android.Graphics.Color color, float value = 0.6f, float? saturation = null)
    {
        // Dividing by the factor brightens the color: the default 0.6 multiplies the value by
        // about 1.67, so 0.3 becomes 0.5.
        return ChangeColor(color, 1f / value, saturation);
    }

    public static global::Android.Graphics.Color MakeDarker(this global::Android.Graphics.Color color, float value = 0.6f, float? saturation = null)
    {
        return ChangeColor(color, value, saturation);
    }

    public static global::Android.Graphics.Color ToAndroidColor(this System.Drawing.Color color)
    {
        // ToArgb packs the color as 0xAARRGGBB, the same layout that the Android color int uses.
        return new global::Android.Graphics.Color(color.ToArgb());
    }
    
    private static global::Android.Graphics.Color ChangeColor(global::Android.Graphics.Color color, float value, float? saturation = null)
    {
        var hsv = new float[3];
        global::Android.Graphics.Color.ColorToHSV(color, hsv);

        hsv[2] *= value;

        if (saturation != null)
        {
            hsv[1] *= saturation.Value;
        }

        // HSVToColor sets alpha to 0xFF, so any transparency in the input color is lost.
        return global::Android.Graphics.Color.HSVToColor(hsv);
    }
}
