/*
 * Resolves localized strings from Android resources through the current top activity, either by
 * numeric resource id or by resource name. Both lookups return an empty string when no activity is
 * available, and on any exception they log it and return empty.
 */
using EasyStorage.Common.Infrastructure.Logger;
using EasyStorage.Mobile.Core.Infrastructure.Localization;
using MvvmCross;
using MvvmCross.Platforms.Android;
using System;
using _Microsoft.Android.Resource.Designer;

namespace EasyStorage.Mobile.Android.Infrastructure.Localization
{
    public class LocalizationAndroid : ILocalizationService
    {
        private readonly ILoggerService<LocalizationAndroid> _loggerService;

        public LocalizationAndroid(ILoggerService<LocalizationAndroid> loggerService)
        {
            _loggerService = loggerService;
        }

        public string GetString(int resourceId)
        {
            try
            {
                var currentActivity = Mvx.IoCProvider.Resolve<IMvxAndroidCurrentTopActivity>().Activity;
                return currentActivity != null ? currentActivity.GetString(resourceId) : string.Empty;
            }
            catch (Exception ex)
            {
                _loggerService.CreateEvent($"Error getting int {resourceId}.").AddException(ex).LogError();
                return string.Empty;
            }
        }

        public string GetString(string key)
        {
            try
            {
                var currentActivity = Mvx.IoCProvider.Resolve<IMvxAndroidCurrentTopActivity>().Activity;
                if (currentActivity != null)
                {
                    // The name is looked up as a field of the generated ResourceConstant.String
                    // class, so it must match the resource name exactly, case included. An unknown
                    // name gives a null field; the dereference then throws, and the catch below
                    // logs it and returns empty.
                    var type = typeof(ResourceConstant.String);
                    var field = type.GetField(key);
                    var resourceId = (int)field!.GetValue(null!)!;
                    return currentActivity.GetString(resourceId);
                }

                return string.Empty;
            }
            catch (Exception ex)
            {
                _loggerService.CreateEvent($"Error getting string {key}.").AddException(ex).LogError();
                return string.Empty;
            }
        }
    }
}
