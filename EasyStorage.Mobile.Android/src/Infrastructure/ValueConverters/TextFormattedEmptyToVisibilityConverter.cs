/*
 * Maps formatted text to view visibility: Gone when the value is null or reports IsEmpty,
 * otherwise Visible. Only the forward conversion is defined here.
 */
using Android.Views;
using EasyStorage.Mobile.Core.Infrastructure.FormattedText;
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace EasyStorage.Mobile.Android.Infrastructure.ValueConverters
{
    public class TextFormattedEmptyToVisibilityConverter :
        MvxValueConverter<ITextFormatted, ViewStates>
    {
        protected override ViewStates Convert(ITextFormatted value, Type targetType, object parameter,
            CultureInfo culture)
        {
            if (value == null || value.IsEmpty)
            {
                return ViewStates.Gone;
            }

            return ViewStates.Visible;
        }
    }
}
