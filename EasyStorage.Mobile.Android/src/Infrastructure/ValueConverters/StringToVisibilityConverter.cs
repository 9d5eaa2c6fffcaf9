/*
 * Maps a string to Gone when it is null, empty or whitespace-only and to Visible otherwise, so " "
 * hides the view. Converting back always gives an empty string.
 */
using Android.Views;
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace EasyStorage.Mobile.Android.Infrastructure.ValueConverters
{
    public class StringToVisibilityConverter : MvxValueConverter<string, ViewStates>
    {
        protected override ViewStates Convert(string value, Type targetType, object parameter, CultureInfo culture)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return ViewStates.Gone;
            }

            return ViewStates.Visible;
        }

        protected override string ConvertBack(ViewStates value, Type targetType, object parameter, CultureInfo culture)
        {
            return string.Empty;
        }
    }
}
