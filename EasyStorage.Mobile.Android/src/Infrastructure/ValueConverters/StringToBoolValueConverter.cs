/*
 * Reports whether a string has any characters, so bound views can react to empty input.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;

namespace EasyStorage.Mobile.Android.Infrastructure.ValueConverters
{
    public class StringToBoolValueConverter
        : MvxValueConverter<string, bool>
    {
        /// <summary>
        /// A reverse update sets the source to an empty string whatever the boolean is.
        /// </summary>
        protected override string ConvertBack(bool value, Type targetType, object parameter, CultureInfo culture)
        {
            return string.Empty;
        }

        protected override bool Convert(string value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null and "" give false; whitespace such as " " still counts as text and gives true.
            return string.IsNullOrEmpty(value)
                ? false
                : true;
        }
    }
}
