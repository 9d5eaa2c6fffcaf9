/*
 * Converts a string to true when it is null or empty and to false otherwise, so a whitespace-only
 * string such as " " gives false. Converting back always yields an empty string.
 */
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace EasyStorage.Mobile.Android.Infrastructure.ValueConverters
{
    public class StringToInvertBoolValueConverter : MvxValueConverter<string, bool>
    {
        protected override string ConvertBack(bool value, Type targetType, object parameter, CultureInfo culture)
        {
            return string.Empty;
        }

        protected override bool Convert(string value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!string.IsNullOrEmpty(value))
            {
                return false;
            }
            return true;
        }
    }
}
