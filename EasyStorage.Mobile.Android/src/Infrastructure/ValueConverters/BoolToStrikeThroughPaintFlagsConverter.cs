/*
 * Maps a bound boolean to Android paint flags that strike through text when true, and reads the
 * strike-through flag back for two-way bindings.
 */
using System;
using System.Globalization;
using Android.Graphics;
using MvvmCross.Converters;

namespace EasyStorage.Mobile.Android.Infrastructure.ValueConverters
{
    public class BoolToStrikeThroughPaintFlagsConverter
        : MvxValueConverter<bool, PaintFlags>
    {
        protected override PaintFlags Convert(bool value, Type targetType, object parameter, CultureInfo culture)
        {
            // Anti-aliasing is set in both branches, so false removes only the strike-through and
            // keeps smooth text.
            return value ? PaintFlags.StrikeThruText | PaintFlags.AntiAlias : PaintFlags.AntiAlias;
        }

        protected override bool ConvertBack(PaintFlags value, Type targetType, object parameter, CultureInfo culture)
        {
            return (value & PaintFlags.StrikeThruText) != 0;
        }
    }
}
