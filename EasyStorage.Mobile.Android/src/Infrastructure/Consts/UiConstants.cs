/*
 * Holds the 500 ms throttle intervals used by UI validation, list filtering and product
 * autocomplete.
 */
namespace EasyStorage.Mobile.Android.Infrastructure.Consts;

public static class UiConstants
{
    public static readonly TimeSpan DefaultValidationThrottle = TimeSpan.FromMilliseconds(500);

    public static readonly TimeSpan DefaultFilterThrottle = TimeSpan.FromMilliseconds(500);

    public static readonly TimeSpan ProductsAutocompleteThrottle = TimeSpan.FromMilliseconds(500);
}
