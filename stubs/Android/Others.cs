// Compile-only stand-in of the Crouton binding, Glide (Bumptech.Glide) and SkiaSharp.Views.Android for 002: only what 002 uses.
namespace CroutonLibrary
{
    public class Configuration : Java.Lang.Object { }

    public class ConfigurationBuilder : Java.Lang.Object
    {
        public ConfigurationBuilder SetDuration(int duration) => default;
        public ConfigurationBuilder SetInAnimation(int inAnimationResId) => default;
        public ConfigurationBuilder SetOutAnimation(int outAnimationResId) => default;
        public Configuration Build() => default;
    }

    public sealed class Crouton : Java.Lang.Object
    {
        public static Crouton Make(Android.App.Activity activity, Android.Views.View customView) => default;
        public static void CancelAllCroutons() { }
        public Crouton SetConfiguration(Configuration configuration) => default;
        public void Show() { }
    }
}

namespace Bumptech.Glide
{
    public class RequestBuilder : Java.Lang.Object
    {
        public RequestBuilder SetDiskCacheStrategy(Load.Engine.DiskCacheStrategy strategy) => default;
        public RequestBuilder CenterInside() => default;
        public RequestBuilder CenterCrop() => default;
        public Java.Lang.Object Into(Android.Widget.ImageView view) => default;
    }

    public class RequestManager : Java.Lang.Object
    {
        public RequestBuilder Load(string @string) => default;
    }

    public class Glide : Java.Lang.Object
    {
        /// <summary>
        /// Returns null in this stub, so Load on its result throws; Glide returns a request manager
        /// for the context.
        /// </summary>
        public static RequestManager With(Android.Content.Context context) => default;
    }
}

namespace Bumptech.Glide.Load.Engine
{
    public abstract class DiskCacheStrategy : Java.Lang.Object
    {
        public static DiskCacheStrategy None => default;
    }
}

namespace SkiaSharp.Views.Android
{
    public static class AndroidExtensions
    {
        public static global::Android.Graphics.Bitmap ToBitmap(this SkiaSharp.SKBitmap skiaBitmap) => default;
    }
}
