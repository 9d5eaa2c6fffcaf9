// Compile-only stand-in of Android.OS, Android.Util, Android.Net, Android.Provider, Android.Media and Android.Webkit for 002: only what 002 uses.
namespace Android.OS
{
    public sealed class Bundle : Java.Lang.Object
    {
        public Bundle() { }
        public string GetString(string key) => default;
        public bool ContainsKey(string key) => default;
    }

    public enum BuildVersionCodes { M = 23, N = 24, NMr1 = 25, O = 26, P = 28, Q = 29, R = 30, S = 31, Tiramisu = 33 }

    public static class Build
    {
        public static string Model => default;
        public static string Brand => default;
        public static IList<string> SupportedAbis => default;

        public static class VERSION
        {
            public static BuildVersionCodes SdkInt => default;
            public static string Release => default;
        }
    }

    public static class SystemClock
    {
        public static long ElapsedRealtime() => default;
    }

    public class Environment : Java.Lang.Object
    {
        public static string DirectoryDownloads => default;
    }

    public sealed class Looper : Java.Lang.Object
    {
        public static Looper MainLooper => default;
    }

    public class Handler : Java.Lang.Object
    {
        public Handler(Looper looper) { }
        public bool Post(Action action) => default;
    }
}

namespace Android.Util
{
    public interface IAttributeSet { }

    public class DisplayMetrics : Java.Lang.Object
    {
        public float Density { get; set; }
        public int WidthPixels { get; set; }
    }

    public static class Log
    {
        public static int Error(string tag, string msg) => default;
        public static int Error(string tag, string msg, Java.Lang.Throwable tr) => default;
        public static int Debug(string tag, string msg) => default;
    }
}

namespace Android.Net
{
    public abstract class Uri : Java.Lang.Object
    {
        public static Uri Parse(string uriString) => default;
        public static Uri FromFile(Java.IO.File file) => default;
        public string Scheme => default;
        public string Host => default;
        public string GetQueryParameter(string key) => default;
    }

    public class Network : Java.Lang.Object { }

    public enum TransportType { Cellular = 0, Wifi = 1 }

    public enum NetCapability { Internet = 12, Validated = 16 }

    public class NetworkRequest : Java.Lang.Object
    {
        public class Builder : Java.Lang.Object
        {
            public Builder AddCapability(NetCapability capability) => default;
            public Builder AddTransportType(TransportType transportType) => default;
            public NetworkRequest Build() => default;
        }
    }

    public class NetworkCapabilities : Java.Lang.Object
    {
        public bool HasCapability(NetCapability capability) => default;
    }

    public class ConnectivityManager : Java.Lang.Object
    {
        public class NetworkCallback : Java.Lang.Object
        {
            public virtual void OnAvailable(Network network) { }
            public virtual void OnLost(Network network) { }
        }

        public NetworkCapabilities GetNetworkCapabilities(Network network) => default;
        public void RegisterNetworkCallback(NetworkRequest request, NetworkCallback networkCallback) { }
        public void UnregisterNetworkCallback(NetworkCallback networkCallback) { }
    }
}

namespace Android.Provider
{
    public sealed class Settings
    {
        public sealed class Secure
        {
            public const string AndroidId = "android_id";
            public static string GetString(Android.Content.ContentResolver resolver, string name) => default;
        }
    }
}

namespace Android.Media
{
    public class SoundPool : Java.Lang.Object
    {
        public class LoadCompleteEventArgs : EventArgs
        {
            public int Status => default;
        }

        public event EventHandler<LoadCompleteEventArgs> LoadComplete;
        public int Load(Android.Content.Context context, int resId, int priority) => default;
        public Task<int> LoadAsync(Android.Content.Context context, int resId, int priority) => default;
        public int Play(int soundID, float leftVolume, float rightVolume, int priority, int loop, float rate) => default;

        public class Builder : Java.Lang.Object
        {
            public SoundPool Build() => default;
        }
    }

    public sealed class AudioAttributes : Java.Lang.Object
    {
        public class Builder : Java.Lang.Object
        {
            public AudioAttributes Build() => default;
        }
    }

}

namespace Android.Webkit
{
    public class WebView : Android.Views.View
    {
        public WebView(Android.Content.Context context) : base(context) { }
        public void LoadDataWithBaseURL(string baseUrl, string data, string mimeType, string encoding, string historyUrl) { }
    }
}
