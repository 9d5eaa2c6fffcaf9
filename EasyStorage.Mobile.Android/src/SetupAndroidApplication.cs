/*
 * Serves as the Android application entry point that starts MvvmCross with Setup and the core App,
 * then installs global handlers for unhandled and unobserved exceptions. Each handler logs through
 * the service locator's logger. It logs at Information level when the message contains a marker
 * string and at Error otherwise. The Serilog logger is disposed when the app terminates.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Runtime;
using EasyStorage.Mobile.Core.Infrastructure.ServiceLocator;
using MvvmCross;
using MvvmCross.Platforms.Android.Views;

namespace EasyStorage.Mobile.Android
{
    /// <summary>
    /// UsesCleartextTraffic allows the app to make plain HTTP connections.
    /// </summary>
    [global::Android.App.ApplicationAttribute(UsesCleartextTraffic = true)]
    public class SetupAndroidApplication : MvxAndroidApplication<Setup, EasyStorage.Mobile.Core.Infrastructure.App>
    {
        /// <summary>
        /// Lets the runtime create this managed object for an existing Java instance from its JNI
        /// handle.
        /// </summary>
        public SetupAndroidApplication(IntPtr handle, JniHandleOwnership ownerShip) : base(handle, ownerShip)
        {
        }

        public override void OnCreate()
        {
            base.OnCreate();
            // The handlers are installed after base.OnCreate has started the framework.
            ConfigureErrorHandling();
        }

        public override void OnTerminate()
        {
            base.OnTerminate();

            if (Mvx.IoCProvider != null)
            {
                // Disposing the Serilog logger flushes any events it still holds.
                Mvx.IoCProvider.Resolve<Serilog.Core.Logger>().Dispose();
            }
        }

        private static void ConfigureErrorHandling()
        {
            AndroidEnvironment.UnhandledExceptionRaiser += (_, args) =>
            {
                var logger = ServiceLocator.LoggerServiceFactory();

                logger
                    .CreateEvent($"Global exception - unhandled exception raiser - {args.Exception.Message}")
                    .AddException(args.Exception)
                    .Log(
                        ShouldBeLoggedAsInformation(args.Exception)
                            ? Microsoft.Extensions.Logging.LogLevel.Information
                            : Microsoft.Extensions.Logging.LogLevel.Error);
                // Marking the exception as handled stops it from crashing the app.
                args.Handled = true;
            };

            // This handler only logs and cannot keep the process alive; IsTerminating is included
            // in the message.
            AppDomain.CurrentDomain.UnhandledException += (_, args) =>
            {
                var e = (System.Exception)args.ExceptionObject;

                var logger = ServiceLocator.LoggerServiceFactory();

                logger
                    .CreateEvent(
                        $"Global exception - unhandled exception - {e.Message}, {args.IsTerminating}")
                    .AddException(e)
                    .Log(
                        ShouldBeLoggedAsInformation(e)
                            ? Microsoft.Extensions.Logging.LogLevel.Information
                            : Microsoft.Extensions.Logging.LogLevel.Error);
            };

            TaskScheduler.UnobservedTaskException += (_, args) =>
            {
                var e = args.Exception;

                var logger = ServiceLocator.LoggerServiceFactory();

                logger
                    .CreateEvent($"Global exception - unobserved task exception - {e.Message}")
                    .AddException(e)
                    .Log(
                        ShouldBeLoggedAsInformation(e)
                            ? Microsoft.Extensions.Logging.LogLevel.Information
                            : Microsoft.Extensions.Logging.LogLevel.Error);

                // Marks the exception as observed so the runtime does not escalate it.
                args.SetObserved();
            };
        }

        private static bool ShouldBeLoggedAsInformation(Exception e)
        {
            // A null exception returns false, so the caller logs it at Error level.
            if (e == null)
            {
                return false;
            }

            return e.Message.Contains("net_io_readfailure");
        }
    }
}
