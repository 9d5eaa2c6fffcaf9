// Compile-only stand-in of Android.Content (and .Res, .PM) for 002: only what 002 uses.
namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        public const string InputMethodService = "input_method";
        public const string ConnectivityService = "connectivity";
        public const string WindowService = "window";
        public const string ClipboardService = "clipboard";
        public const string ActivityService = "activity";
        public const string AlarmService = "alarm";

        public virtual Android.Content.Res.Resources Resources => default;
        public virtual Android.Content.Res.Resources.Theme Theme => default;
        public virtual string PackageName => default;
        public virtual Context ApplicationContext => default;
        public virtual ContentResolver ContentResolver => default;
        public virtual Android.Content.Res.AssetManager Assets => default;
        public virtual PM.PackageManager PackageManager => default;
        public string GetString(int resId) => default;
        public string GetString(int resId, params Java.Lang.Object[] formatArgs) => default;
        public Android.Graphics.Drawables.Drawable GetDrawable(int id) => default;
        public virtual Java.Lang.Object GetSystemService(string name) => default;
        public virtual void StartActivity(Intent intent) { }
        public virtual Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter) => default;
        public virtual void UnregisterReceiver(BroadcastReceiver receiver) { }
        public virtual Java.IO.File GetExternalFilesDir(string type) => default;
        public virtual Java.IO.File FilesDir => default;
        public virtual Android.Content.PM.Permission CheckSelfPermission(string permission) => default;
        public virtual Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter, ReceiverFlags flags) => default;
        public Android.Content.Res.TypedArray ObtainStyledAttributes(Android.Util.IAttributeSet set, int[] attrs) => default;
    }

    public class ContextWrapper : Context
    {
        public ContextWrapper() { }
        public ContextWrapper(Context @base) { }
        public ContextWrapper(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) { }
        public virtual Context BaseContext => default;
    }

    [Flags]
    public enum ReceiverFlags { Exported = 2, NotExported = 4 }

    public class ContentResolver : Java.Lang.Object { }

    [Flags]
    public enum ActivityFlags
    {
        GrantReadUriPermission = 1, NewTask = 268435456, ClearTop = 67108864, ClearTask = 32768,
        LaunchedFromHistory = 1048576, SingleTop = 536870912
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionView = "android.intent.action.VIEW";
        public const string CategoryDefault = "android.intent.category.DEFAULT";

        public Intent() { }
        public Intent(string action) { }
        public Intent(string action, Android.Net.Uri uri) { }
        public Intent(Context packageContext, Type type) { }
        public string Action { get; set; }
        public Android.Net.Uri Data => default;
        public ActivityFlags Flags { get; set; }
        public Android.OS.Bundle Extras => default;
        public Intent SetFlags(ActivityFlags flags) => default;
        public Intent AddFlags(ActivityFlags flags) => default;
        public Intent SetDataAndType(Android.Net.Uri data, string type) => default;
    }

    public class IntentFilter : Java.Lang.Object
    {
        public IntentFilter() { }
        public IntentFilter(string action) { }
        public void AddAction(string action) { }
        public void AddCategory(string category) { }
    }

    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        public abstract void OnReceive(Context context, Intent intent);
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class BroadcastReceiverAttribute : Attribute
    {
        public bool Enabled { get; set; }
        public bool Exported { get; set; }
        public string Name { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions) { }
    }

    public interface IDialogInterface
    {
        void Dismiss();
    }

    public interface IDialogInterfaceOnKeyListener
    {
        bool OnKey(IDialogInterface dialog, Android.Views.Keycode keyCode, Android.Views.KeyEvent e);
    }

    public class ClipData : Java.Lang.Object
    {
        public static ClipData NewPlainText(string label, string text) => default;
    }

    public class ClipboardManager : Java.Lang.Object
    {
        public ClipData PrimaryClip { get; set; }
    }
}

namespace Android.Content.Res
{
    public class Resources : Java.Lang.Object
    {
        public static Resources System => default;
        public Configuration Configuration => default;
        public Android.Util.DisplayMetrics DisplayMetrics => default;
        public string GetResourceEntryName(int resid) => default;
        public float GetDimension(int id) => default;
        public int GetDimensionPixelSize(int id) => default;
        public string GetString(int id) => default;
        public int GetIdentifier(string name, string defType, string defPackage) => default;

        public class Theme : Java.Lang.Object
        {
            public TypedArray ObtainStyledAttributes(Android.Util.IAttributeSet set, int[] attrs, int defStyleAttr, int defStyleRes) => default;
        }
    }

    public class Configuration : Java.Lang.Object
    {
        public HardKeyboardHidden HardKeyboardHidden { get; set; }
        public Java.Util.Locale Locale { get; set; }
    }

    public enum HardKeyboardHidden { Undefined = 0, No = 1, Yes = 2 }

    public sealed class TypedArray : Java.Lang.Object
    {
        public string GetString(int index) => default;
        public bool GetBoolean(int index, bool defValue) => default;
        public int GetInteger(int index, int defValue) => default;
        public int GetResourceId(int index, int defValue) => default;
        public int GetDimensionPixelSize(int index, int defValue) => default;
        public void Recycle() { }
    }

    public class ColorStateList : Java.Lang.Object
    {
    }

    public sealed class AssetManager : Java.Lang.Object
    {
        public Stream Open(string fileName) => default;
        public string[] List(string path) => default;
    }
}

namespace Android.Content.PM
{
    public enum Permission { Denied = -1, Granted = 0 }

    [Flags]
    public enum ConfigChanges { Orientation = 128, ScreenSize = 1024, KeyboardHidden = 32, Keyboard = 16 }

    public enum ScreenOrientation { Unspecified = -1, Portrait = 1, Locked = 14 }

    [Flags]
    public enum PackageInfoFlags { MetaData = 128, Activities = 1 }

    public class PackageManager : Java.Lang.Object
    {
        public ApplicationInfo GetApplicationInfo(string packageName, PackageInfoFlags flags) => default;
    }

    public class ApplicationInfo : Java.Lang.Object
    {
        public Android.OS.Bundle MetaData { get; set; }
    }
}

namespace Java.Util
{
    public sealed class Locale : Java.Lang.Object { }
}

namespace Android
{
    public sealed class Resource
    {
        public sealed class Layout
        {
            public const int SimpleListItem1 = 17367043;
        }

        public sealed class Id
        {
            public const int Home = 16908332;
            public const int Content = 16908290;
        }
    }

    public static class Manifest
    {
        public static class Permission
        {
            public const string WriteExternalStorage = "android.permission.WRITE_EXTERNAL_STORAGE";
        }
    }
}
