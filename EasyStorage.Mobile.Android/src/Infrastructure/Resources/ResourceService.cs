/*
 * Resolves drawable resources by name against whichever activity is currently on top. It returns 0
 * or null when there is no activity or no match.
 */
using Android.Graphics.Drawables;
using EasyStorage.Mobile.Core.Infrastructure.Resources;
using MvvmCross.Platforms.Android;

namespace EasyStorage.Mobile.Android.Infrastructure.Resources
{
    public class ResourceService : IResourceService
    {
        private readonly IMvxAndroidCurrentTopActivity _mvxAndroidCurrentTopActivity;

        public ResourceService(IMvxAndroidCurrentTopActivity mvxAndroidCurrentTopActivity)
        {
            _mvxAndroidCurrentTopActivity = mvxAndroidCurrentTopActivity;
        }

        public int GetDrawableId(string key)
        {
            if (_mvxAndroidCurrentTopActivity?.Activity is { } activity)
            {
                // The name is lowercased first, so "Logo" finds a drawable named logo. Android's
                // GetIdentifier returns 0 for no match, which callers treat as not found.
                if (activity.Resources?.GetIdentifier(key?.ToLower(), "drawable", activity.PackageName) is { } id)
                {
                    return id;
                }
            }
            return 0;
        }

        public Drawable GetDrawable(string key)
        {
            if (_mvxAndroidCurrentTopActivity?.Activity is { } activity)
            {
                var drawableId = GetDrawableId(key);
                // Id 0 means no such drawable, so null is returned instead of calling GetDrawable.
                if (drawableId == 0)
                {
                    return null;
                }
                return activity.GetDrawable(drawableId);
            }
            return null;
        }
    }
}
