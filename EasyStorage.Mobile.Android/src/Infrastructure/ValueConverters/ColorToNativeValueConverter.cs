/*
 * Converts a System.Drawing color from shared code into an Android color through the
 * ToAndroidColor extension, one way only.
 */
using System;
using System.Drawing;
using System.Globalization;
using EasyStorage.Mobile.Android.Infrastructure.Extensions;
using MvvmCross.Converters;
using Color = Android.Graphics.Color;

namespace EasyStorage.Mobile.Android.Infrastructure.ValueConverters
{
    public class ColorToNativeValueConverter
        : MvxValueConverter<System.Drawing.Color, Color>
    {
        protected override Color Convert(System.Drawing.Color value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any exception from the conversion is caught and white is returned, so a bad color
            // reaches the view as white instead of an error.
            try
            {
                return value.ToAndroidColor();
            }
            catch (System.Exception)
            {
                return Color.White;
            }
        }
    }
}
