/*
 * Turns a bound boolean into an Android view visibility and back, for showing or hiding views from
 * view-model state.
 */
using System;
using System.Globalization;
using Android.Views;
using MvvmCross.Converters;

namespace EasyStorage.Mobile.Android.Infrastructure.ValueConverters
{
    public class BoolToVisibilityConverter
        : MvxValueConverter<bool, ViewStates>
    {
        protected override ViewStates Convert(bool value, Type targetType, object parameter, CultureInfo culture)
        {
            // False gives Gone rather than Invisible, so the hidden view also gives up its layout
            // space.
            return value ? ViewStates.Visible : ViewStates.Gone;
        }

        protected override bool ConvertBack(ViewStates value, Type targetType, object parameter, CultureInfo culture)
        {
            // Invisible and Gone both read back as false.
            return value == ViewStates.Visible;
        }
    }
}
