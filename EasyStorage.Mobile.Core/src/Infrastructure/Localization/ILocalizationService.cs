/*
 * Declares string lookup by either a string key or an integer resource id.
 */
namespace EasyStorage.Mobile.Core.Infrastructure.Localization;

public interface ILocalizationService
{
    string GetString(string key);
    string GetString(int resourceId);
}
