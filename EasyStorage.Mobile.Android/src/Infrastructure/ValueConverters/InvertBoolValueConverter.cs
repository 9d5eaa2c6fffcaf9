/*
 * Negates an optional boolean for one-way bindings.
 */
using System.Globalization;
using MvvmCross.Converters;

namespace EasyStorage.Mobile.Android.Infrastructure.ValueConverters
{
    public class InvertBoolValueConverter
        : MvxValueConverter<bool?, bool>
    {
        protected override bool Convert(bool? value, System.Type targetType, object parameter, CultureInfo culture)
        {
            // Null and true both give false; only an explicit false gives true.
            return value.HasValue && !value.Value;
        }
    }
}
