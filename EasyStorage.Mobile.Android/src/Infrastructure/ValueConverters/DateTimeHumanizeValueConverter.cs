/*
 * Formats an optional timestamp as readable text. The two most recent days show a localized
 * "today" or "yesterday" word plus the short time, and any other date gets Humanizer's relative
 * phrase in sentence case; a missing value yields null.
 */
using System;
using System.Globalization;
using EasyStorage.Mobile.Core.Infrastructure.Localization;
using Humanizer;
using MvvmCross;
using MvvmCross.Converters;

namespace EasyStorage.Mobile.Android.Infrastructure.ValueConverters
{
    public class DateTimeHumanizeValueConverter
        : MvxValueConverter<DateTime?, string>
    {
        private readonly ILocalizationService _localizationService;

        public DateTimeHumanizeValueConverter()
        {
            // The localization service is resolved from the MvvmCross container when the converter
            // is built, so the container must be set up before any instance is created.
            _localizationService = Mvx.IoCProvider.Resolve<ILocalizationService>();
        }

        protected override string? Convert(DateTime? value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value.HasValue == false)
            {
                return null;
            }

            // Comparison uses the device's local date: if today is the 10th, a value on the 9th at
            // 08:30 takes the yesterday branch and one on the 8th falls through to Humanizer.
            var today = DateTime.Today;
            var yesterday = today.AddDays(-1);

            if (value.Value.Date == today)
            {
                return $"{_localizationService.GetString(Resource.String.global_today)} {value.Value.ToString("t")}";
            }

            if (value.Value.Date == yesterday)
            {
                return $"{_localizationService.GetString(Resource.String.global_yesterday)} {value.Value.ToString("t")}";
            }

            // Older dates and future dates, tomorrow included, end up here; sentence case
            // capitalizes the first letter of the phrase.
            return value.Value.Humanize().Transform(To.SentenceCase);
        }
    }
}
