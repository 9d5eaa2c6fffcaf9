/*
 * Adapts an Android Intent to the shared IIntentModel, exposing its action and string extras;
 * GetExtraString yields null when the intent has no extras bundle or lacks the key.
 */
using Android.Content;
using EasyStorage.Mobile.Core.Infrastructure.Intents;

// ReSharper disable once CheckNamespace
namespace EasyStorage.Mobile.Android.Infrastructure.Intents
{
    public class IntentModelModel : IIntentModel
    {
        private readonly Intent _intent;

        public IntentModelModel(Intent intent)
        {
            _intent = intent;
        }

        public string Action => _intent.Action!;

        public string? GetExtraString(string key)
        {
            return _intent.Extras?.GetString(key);
        }
    }
}
