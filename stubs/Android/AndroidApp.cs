// Compile-only stand-in of Android.App for 002: only what 002 uses.
using Android.Content;
using Android.OS;

namespace Android.App
{
    public class Application : ContextWrapper
    {
        public Application() { }
        public Application(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) { }
        /// <summary>
        /// Gives null in this stub, unlike Xamarin.Android, where it is the application's global
        /// context.
        /// </summary>
        public static Context Context => default;
        /// <summary>
        /// Gives null in this stub, unlike Xamarin.Android, which gives a context that posts work
        /// to the app's main thread.
        /// </summary>
        public static SynchronizationContext SynchronizationContext => default;
        public virtual void OnCreate() { }
        public virtual void OnTerminate() { }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Assembly)]
    public sealed class ApplicationAttribute : Attribute
    {
        public bool UsesCleartextTraffic { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public bool NoHistory { get; set; }
        public bool Exported { get; set; }
        public string Name { get; set; }
        public Android.Content.PM.ScreenOrientation ScreenOrientation { get; set; }
        public Android.Content.PM.ConfigChanges ConfigurationChanges { get; set; }
        public Android.Content.PM.LaunchMode LaunchMode { get; set; }
    }

    public class Activity : ContextWrapper
    {
        public Activity() { }
        public Activity(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) { }
        public virtual Android.Views.Window Window => default;
        public virtual Android.Views.IWindowManager WindowManager => default;
        public virtual Intent Intent { get; set; }
        public virtual Android.Views.View CurrentFocus => default;
        public virtual Android.Views.MenuInflater MenuInflater => default;
        public virtual Android.Views.LayoutInflater LayoutInflater => default;
        public virtual Android.Content.PM.ScreenOrientation RequestedOrientation { get; set; }
        public bool IsFinishing => default;
        public bool IsDestroyed => default;
        public virtual void Finish() { }
        public virtual void FinishAffinity() { }
        public virtual T FindViewById<T>(int id) where T : Android.Views.View => default;
        public virtual void SetContentView(int layoutResID) { }
        public virtual void OnBackPressed() { }
        public virtual void OnUserInteraction() { }
        public virtual bool OnCreateOptionsMenu(Android.Views.IMenu menu) => default;
        public virtual bool OnPrepareOptionsMenu(Android.Views.IMenu menu) => default;
        public virtual bool OnOptionsItemSelected(Android.Views.IMenuItem item) => default;
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Android.Content.PM.Permission[] grantResults) { }
        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnStart() { }
        protected virtual void OnResume() { }
        protected virtual void OnPostResume() { }
        protected virtual void OnPause() { }
        protected virtual void OnStop() { }
        protected virtual void OnDestroy() { }
        protected virtual void OnNewIntent(Intent intent) { }
        public virtual void OnConfigurationChanged(Android.Content.Res.Configuration newConfig) { }
    }

    public class Dialog : Java.Lang.Object, IDialogInterface
    {
        public Dialog(Context context) { }
        public Dialog(Context context, int themeResId) { }
        protected Dialog(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) { }
        public Context Context => default;
        public virtual Android.Views.View CurrentFocus => default;
        public T FindViewById<T>(int id) where T : Android.Views.View => default;
        public virtual void SetContentView(int layoutResID) { }
        public virtual Android.Views.Window Window => default;
        /// <summary>
        /// Shows nothing in this stub, where Android puts the dialog on screen.
        /// </summary>
        public virtual void Show() { }
        public virtual void Dismiss() { }
        public virtual void SetCancelable(bool flag) { }
        public virtual void SetCanceledOnTouchOutside(bool cancel) { }
        public virtual void SetContentView(Android.Views.View view) { }
        public virtual void SetOnKeyListener(IDialogInterfaceOnKeyListener onKeyListener) { }
        public virtual bool OnTouchEvent(Android.Views.MotionEvent e) => default;
        protected virtual void OnStart() { }
        protected virtual void OnStop() { }
        protected virtual void OnCreate(Bundle savedInstanceState) { }
    }

    public class AlertDialog : Dialog
    {
        public AlertDialog(Context context) : base(context) { }
    }

    public class ProgressDialog : AlertDialog
    {
        public ProgressDialog(Context context) : base(context) { }
    }

    [Flags]
    public enum PendingIntentFlags { UpdateCurrent = 134217728, Immutable = 67108864, CancelCurrent = 268435456 }

    public sealed class PendingIntent : Java.Lang.Object
    {
        /// <summary>
        /// Gives null in this stub, where Android returns a PendingIntent that sends the intent as
        /// a broadcast.
        /// </summary>
        public static PendingIntent GetBroadcast(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => default;
    }

    public enum AlarmType { Rtc = 1, RtcWakeup = 0, ElapsedRealtime = 3, ElapsedRealtimeWakeup = 2 }

    public class AlarmManager : Java.Lang.Object
    {
        public void SetRepeating(AlarmType type, long triggerAtMillis, long intervalMillis, PendingIntent operation) { }
        public void Cancel(PendingIntent operation) { }
    }

    public class ApplicationExitInfo : Java.Lang.Object
    {
        public string Description => default;
        public int Reason => default;
        public long Timestamp => default;
        public int Status => default;
    }

    public enum ApplicationExitInfoReason { Unknown = 0, ExitSelf = 1, Signaled = 2, LowMemory = 3, Crash = 4, CrashNative = 5, Anr = 6 }

    public class ActivityManager : Java.Lang.Object
    {
        /// <summary>
        /// Gives null in this stub, unlike Android, which returns a list that is empty when no exit
        /// is recorded.
        /// </summary>
        public IList<ApplicationExitInfo> GetHistoricalProcessExitReasons(string packageName, int pid, int maxNum) => default;
    }
}

namespace Android.Content.PM
{
    public enum LaunchMode { Multiple = 0, SingleTop = 1, SingleTask = 2, SingleInstance = 3 }
}
