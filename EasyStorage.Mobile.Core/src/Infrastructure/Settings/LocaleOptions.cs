/*
 * Options class holding the default locale name as a string.
 */
using Microsoft.Extensions.Options;

namespace EasyStorage.Mobile.Core.Infrastructure.Settings
{
    public class LocaleOptions
    {
        public string DefaultLocale { get; set; }
    }
}
