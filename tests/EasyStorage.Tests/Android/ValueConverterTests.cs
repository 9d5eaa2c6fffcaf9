/*
 * Tests that the Android value converters turn dates into relative text and text back into
 * numbers, calling each converter directly through the MvvmCross converter interface. The date
 * tests construct a MobileCore first, and the class shares the MobileCore collection, so its tests
 * never run alongside others that fill the same static container.
 */
using System.Globalization;
using EasyStorage.Mobile.Android.Infrastructure.ValueConverters;
using EasyStorage.Tests.Mobile;
using MvvmCross.Converters;
using Resource = EasyStorage.Mobile.Android.Resource;

namespace EasyStorage.Tests.Android;

// The converter resolves the localization from the static MvvmCross container, which MobileCore fills.
[Collection(nameof(MobileCore))]
public class ValueConverterTests
{
    /// <summary>
    /// Every conversion asks for a string, passes no parameter and uses the invariant culture.
    /// </summary>
    private static object? Convert(IMvxValueConverter converter, object? value) =>
        converter.Convert(value, typeof(string), null, CultureInfo.InvariantCulture);

    [Fact]
    public void Date_of_today_shows_the_today_text_and_the_time()
    {
        // The core is built only so that it fills the container the converter reads, and the
        // instance itself is discarded.
        _ = new MobileCore();
        var value = DateTime.Today.AddHours(8).AddMinutes(15);

        var text = Convert(new DateTimeHumanizeValueConverter(), value);

        // The expected text is the interpolated today resource followed by the time in the current
        // culture's short time pattern, for example 08:15.
        Assert.Equal($"{Resource.String.global_today} {value:t}", text);
    }

    [Fact]
    public void Date_of_yesterday_shows_the_yesterday_text_and_the_time()
    {
        _ = new MobileCore();
        var value = DateTime.Today.AddDays(-1).AddHours(17);

        var text = Convert(new DateTimeHumanizeValueConverter(), value);

        Assert.Equal($"{Resource.String.global_yesterday} {value:t}", text);
    }

    [Fact]
    public void Older_date_is_told_in_words()
    {
        _ = new MobileCore();
        var culture = CultureInfo.CurrentUICulture;
        // The current UI culture is set to en-US so that the English words are expected, and the
        // finally block restores it so later tests see the culture they started with.
        CultureInfo.CurrentUICulture = CultureInfo.GetCultureInfo("en-US");
        try
        {
            // Midnight three days ago is older than yesterday, so the converter tells it in words.
            Assert.Equal("3 days ago", Convert(new DateTimeHumanizeValueConverter(), DateTime.Today.AddDays(-3)));
        }
        finally
        {
            CultureInfo.CurrentUICulture = culture;
        }
    }

    [Fact]
    public void Text_that_is_no_number_converts_back_to_no_value()
    {
        IMvxValueConverter converter = new StringToIntConverter();

        // "12a" is no whole number, so ConvertBack returns null rather than throwing, while "12"
        // gives 12.
        Assert.Null(converter.ConvertBack("12a", typeof(int?), null, CultureInfo.InvariantCulture));
        Assert.Equal(12, converter.ConvertBack("12", typeof(int?), null, CultureInfo.InvariantCulture));
    }
}
