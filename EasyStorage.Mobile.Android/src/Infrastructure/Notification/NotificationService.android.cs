/*
 * Shows short and long toasts and error dialogs. Toasts are posted on the UI thread against the
 * current top activity and skipped if it is missing, finishing or destroyed. On API level NMr1
 * they go through ToastCompat, which wraps a normal toast and uses reflection to give its view a
 * context whose window manager catches BadTokenException from adding the toast window, then
 * invokes a callback. Errors instead go through the dialog service as a dialog that hides itself
 * on OK.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using EasyStorage.Mobile.Core.Infrastructure.Dialogs;
using EasyStorage.Mobile.Core.Infrastructure.Dialogs.DialogService;
using EasyStorage.Mobile.Core.Infrastructure.Notification;
using EasyStorage.Mobile.Core.Infrastructure.ServiceLocator;
using MvvmCross;
using MvvmCross.Platforms.Android;
using System;
using System.Threading.Tasks;
using static Android.OS.Build;

namespace EasyStorage.Mobile.Android.Infrastructure.Notification
{
    public class NotificationService : INotificationService
    {
        private readonly IDialogService _dialogService;

        public NotificationService(IDialogService dialogService)
        {
            _dialogService = dialogService;
        }

        public void Notify(string text)
        {
            Notify(text, ToastLength.Short);
        }

        public void NotifyLong(string text)
        {
            Notify(text, ToastLength.Long);
        }

        /// <summary>
        /// Callers cannot await this method; it returns at the first pending await, and the dialog
        /// appears later.
        /// </summary>
        public async void NotifyError(string title, string message)
        {
            // The id embeds the current tick count, so errors raised at different moments get
            // different dialog ids.
            var alertId = $"NotificationError_{DateTime.Now.Ticks}";

            var options = new DialogOptionsModel
            {
                Title = title,
                IsCancellable = true
            };

            var alertDialog = await _dialogService.CreateDialogWithTextOk(alertId, message, async alert =>
                {
                    await alert.Hide();
                }, options);

            await alertDialog.Show();
        }

        /// <summary>
        /// The top activity is resolved inside the UI-thread delegate rather than by the caller, so
        /// it is the activity current when the toast is actually shown.
        /// </summary>
        private void Notify(string text, ToastLength length)
        {
            ServiceLocator.MainThreadSafeDispatcher
                .RunOnUIThread(() =>
                {
                    // https://stackoverflow.com/a/53443731
                    // this will fix the problem of android 7.1.1 not displaying toasts when app is in the background
                    var activity = Mvx.IoCProvider?.Resolve<IMvxAndroidCurrentTopActivity>()?.Activity;
                    // A toast for a missing, finishing or destroyed activity is skipped, so such a
                    // notification is silently dropped.
                    if (activity != null && !activity.IsFinishing && !activity.IsDestroyed)
                    {
                        // On NMr1 the first attempt uses ToastCompat. If its window cannot be
                        // added, the bad-token callback builds one more ToastCompat with a no-op
                        // callback, so a second failure is only logged and never retried.
                        if (VERSION.SdkInt == BuildVersionCodes.NMr1)
                        {
                            ToastCompat.MakeText(activity, text, length, a =>
                            {
                                ToastCompat.MakeText(activity, text, length, _ => { })?.Show();
                            })?.Show();
                        }
                        else
                        {
                            Toast.MakeText(activity, text, length)?.Show();
                        }
                    }

                    // The dispatcher takes a task-returning delegate; the work here is
                    // synchronous, so a completed task is returned.
                    return Task.CompletedTask;
                });
        }
    }

    // https://stackoverflow.com/a/56190773
    public class ToastCompat : Toast
    {
        /// <summary>
        /// LogDebug and LogException are settable so the logging sinks can be replaced; by default
        /// they write to Android's log under the given tag.
        /// </summary>
        public static Action<(string tag, string message)> LogDebug { get; set; } =
            info => global::Android.Util.Log.Debug(info.tag, info.message);
        /// <summary>
        /// The real toast that the overridden members delegate to; the base Toast created in the
        /// constructor is not what Show displays.
        /// </summary>
        private readonly Toast _toast;
        private readonly string _toastMessage;
        private readonly Action<Toast> _onBadTokenCaught;

        private ToastCompat(Context context, Toast toast, string toastMessage, Action<Toast> onBadTokenCaught) : base(context)
        {
            _toast = toast;
            _toastMessage = toastMessage;
            _onBadTokenCaught = onBadTokenCaught;
        }

        /// <summary>
        /// Creates the real toast, then, when it has a view, replaces that view's context with a
        /// SafeToastContext carrying the message and a callback bound to this toast.
        /// SetContextCompat acts only on NMr1, so elsewhere the toast is unchanged. A null view is
        /// logged, and the wrapper is still returned, just without the fix.
        /// </summary>
        public static ToastCompat MakeText(Context context, string text, ToastLength duration, Action<Toast> onBadTokenCaught)
        {
            var toast = Toast.MakeText(context, text, duration);

            var view = toast?.View;
            if (view != null)
            {
                SetContextCompat(view, new SafeToastContext(context, text, () => { onBadTokenCaught(toast); }));
            }
            else
            {
                LogDebug((TAG, "Toast failed to apply ToastCompat fix because it's view is null"));
            }

            return new ToastCompat(context, toast, text, onBadTokenCaught);
        }

        public static Action<(string tag, string message, Exception exception)> LogException { get; set; } = info =>
            global::Android.Util.Log.Error(info.tag, info.message, Java.Lang.Throwable.FromException(info.exception));

        private static readonly string TAG = nameof(ToastCompat);

        /// <summary>
        /// Duration and the other overridden members forward to the real toast, so values set on
        /// this wrapper affect what is actually shown.
        /// </summary>
        public override ToastLength Duration
        {
            get { return _toast.Duration; }
            set { _toast.Duration = value; }
        }

        public override void Show()
        {
            _toast.Show();
        }

        public override void SetGravity([GeneratedEnum] GravityFlags gravity, int xOffset, int yOffset)
        {
            _toast.SetGravity(gravity, xOffset, yOffset);
        }

        public override void SetMargin(float horizontalMargin, float verticalMargin)
        {
            _toast.SetMargin(horizontalMargin, verticalMargin);
        }

        public override void SetText(int resId)
        {
            _toast.SetText(resId);
        }

        public override void SetText(Java.Lang.ICharSequence s)
        {
            _toast.SetText(s);
        }

        /// <summary>
        /// An added overload for plain strings, forwarded to the real toast like the others.
        /// </summary>
        public void SetText(string s)
        {
            _toast.SetText(s);
        }

        public override float HorizontalMargin => _toast.HorizontalMargin;

        public override float VerticalMargin => _toast.VerticalMargin;

        public override GravityFlags Gravity => _toast.Gravity;

        public override int XOffset => _toast.XOffset;

        public override int YOffset => _toast.YOffset;

        /// <summary>
        /// Replacing the view re-applies the context swap, so the fix follows whichever view the
        /// toast ends up showing; a view without a context is logged and left without it.
        /// </summary>
        [Obsolete]
        public override View View
        {
            get
            {
                return _toast.View;
            }
            set
            {
                _toast.View = value;
                if (value != null)
                {
                    var context = value.Context;
                    if (context != null)
                    {
                        SetContextCompat(value, new SafeToastContext(value.Context, _toastMessage, () => { _onBadTokenCaught(_toast); }));
                    }
                    else
                    {
                        LogDebug((TAG, "Toast failed to apply ToastCompat fix because the new view's context is null"));
                    }
                }
            }
        }

        /// <summary>
        /// Writes View's private mContext field through Java reflection, because View has no public
        /// setter for it. Any exception is logged rather than thrown, leaving the view as it was.
        /// </summary>
        private static void SetContextCompat(View view, Context context)
        {
            if (VERSION.SdkInt == BuildVersionCodes.NMr1)
            {
                try
                {
                    var contextField = Java.Lang.Class.FromType(typeof(View)).GetDeclaredField("mContext");
                    contextField.Accessible = true;
                    contextField.Set(view, context);
                }
                catch (Exception exception)
                {
                    LogException((TAG, "Failed to SetContextCompat", exception));
                }
            }
        }

        /// <summary>
        /// Only ApplicationContext differs from the wrapped context: it returns a wrapper whose
        /// window service is intercepted, and everything else passes through.
        /// </summary>
        private class SafeToastContext : ContextWrapper
        {
            private readonly string _toastMessage;
            private readonly Action _onBadTokenCaught;

            public SafeToastContext(Context context, string toastMessage, Action onBadTokenCaught) : base(context)
            {
                _toastMessage = toastMessage;
                _onBadTokenCaught = onBadTokenCaught;
            }

            /// <summary>
            /// A new wrapper is built on every read, each holding the same message and callback.
            /// </summary>
            public override Context ApplicationContext =>
                new ApplicationContextWrapper(BaseContext.ApplicationContext, _toastMessage, _onBadTokenCaught);

            private sealed class ApplicationContextWrapper : ContextWrapper
            {
                private readonly string _toastMessage;
                private readonly Action _onBadTokenCaught;

                public ApplicationContextWrapper(Context context, string toastMessage, Action onBadTokenCaught) : base(context)
                {
                    _toastMessage = toastMessage;
                    _onBadTokenCaught = onBadTokenCaught;
                }

                public override Java.Lang.Object GetSystemService(string name)
                {
                    var maybeWindowManager = base.GetSystemService(name);
                    // "window" is the name of the window service, and only that lookup is wrapped;
                    // if the result cannot be cast to IWindowManager, this is logged and the plain
                    // service is returned.
                    if ("window" == name)
                    {
                        var windowManager = maybeWindowManager.JavaCast<IWindowManager>();
                        if (windowManager != null)
                        {
                            return new WindowManagerWrapper(windowManager, _toastMessage, _onBadTokenCaught);
                        }

                        LogDebug((TAG, "Failed to cast window service to IWindowManager. ToastCompat fix not applied."));
                    }
                    return maybeWindowManager;
                }
            }

            /// <summary>
            /// Decorates the real window manager: AddView is guarded, and the remaining members
            /// pass straight through.
            /// </summary>
            public sealed class WindowManagerWrapper : Java.Lang.Object, IWindowManager
            {
                private static readonly string TAG = nameof(WindowManagerWrapper);

                private readonly IWindowManager _windowManager;
                private readonly string _toastMessage;
                private readonly Action _onBadTokenCaught;

                public WindowManagerWrapper(IWindowManager windowManager, string toastMessage, Action onBadTokenCaught)
                {
                    _windowManager = windowManager;
                    _toastMessage = toastMessage;
                    _onBadTokenCaught = onBadTokenCaught;
                }

                /// <summary>
                /// A BadTokenException, raised when the toast's window token is no longer valid, is
                /// logged with the toast message and triggers the callback instead of propagating.
                /// Any other exception is only logged, without the callback.
                /// </summary>
                void IViewManager.AddView(View view, ViewGroup.LayoutParams @params)
                {
                    try
                    {
                        LogDebug((TAG, $"WindowManager's addView(view, params) has been hooked."));
                        _windowManager.AddView(view, @params);
                    }
                    catch (WindowManagerBadTokenException badTokenException)
                    {
                        LogException((TAG, $"{nameof(WindowManagerBadTokenException)} caught when `{nameof(IViewManager.AddView)}` was called within `{nameof(WindowManagerWrapper)}` for toast message `{_toastMessage}`", badTokenException));
                        _onBadTokenCaught();
                    }
                    catch (Exception exception)
                    {
                        LogException((TAG, "Unexpected Exception", exception));
                    }
                }

                Display IWindowManager.DefaultDisplay => _windowManager.DefaultDisplay;

                void IViewManager.RemoveView(View view)
                {
                    _windowManager.RemoveView(view);
                }

                void IWindowManager.RemoveViewImmediate(View view)
                {
                    _windowManager.RemoveViewImmediate(view);
                }

                void IViewManager.UpdateViewLayout(View view, ViewGroup.LayoutParams @params)
                {
                    _windowManager.UpdateViewLayout(view, @params);
                }
            }
        }

    }
}
