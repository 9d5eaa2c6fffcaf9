/*
 * Reports whether a formatted text value has content, so a view can depend on there being
 * something to show.
 */
using System.Globalization;
using EasyStorage.Mobile.Core.Infrastructure.FormattedText;
using MvvmCross.Converters;

namespace EasyStorage.Mobile.Android.Infrastructure.ValueConverters
{
    public class ITextFormattedToBoolConverter
        : MvxValueConverter<ITextFormatted,  bool>
    {
        protected override bool Convert(ITextFormatted value, System.Type targetType, object parameter, CultureInfo culture)
        {
            // The result is the negation of the value's own IsEmpty flag, and with no ConvertBack
            // the binding is one-way.
            return !value.IsEmpty;
        }
    }
}
