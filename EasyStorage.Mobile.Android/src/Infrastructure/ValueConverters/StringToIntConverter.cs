/*
 * The source is the nullable int and the target is the string, so Convert formats the number for
 * display and ConvertBack parses edited text.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;

namespace EasyStorage.Mobile.Android.Infrastructure.ValueConverters
{
    public class StringToIntConverter
        : MvxValueConverter<int?, string>
    {
        protected override string Convert(int? value, System.Type targetType, object parameter, CultureInfo culture)
        {
            if (value.HasValue)
            {
                return value.ToString();
            }

            // Null shows as an empty field rather than "0".
            return string.Empty;
        }

        protected override int? ConvertBack(string value, System.Type targetType, object parameter, CultureInfo culture)
        {
            // Empty text or text that does not parse as an int, such as "12a" or a number beyond
            // int range, becomes null rather than 0, so no number stays distinct from zero.
            if (string.IsNullOrEmpty(value) == false && int.TryParse(value, out var result))
            {
                return result;
            }

            return null;
        }
    }
}
