/*
 * Tests whether a count is more than one and maps a boolean back to a representative count.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;

namespace EasyStorage.Mobile.Android.Infrastructure.ValueConverters
{
    public class IntGreaterThanOneToBoolConverter
        : MvxValueConverter<int, bool>
    {
        protected override bool Convert(int value, Type targetType, object parameter, CultureInfo culture)
        {
            // Zero, one and negative numbers give false; 2 and above give true.
            return value > 1
                ? true
                : false;
        }

        protected override int ConvertBack(bool value, Type targetType, object parameter, CultureInfo culture)
        {
            // The reverse loses the original number: false becomes 1 and true becomes 2, the
            // nearest values on each side of the threshold.
            return value == false
                ? 1
                : 2;
        }
    }
}
