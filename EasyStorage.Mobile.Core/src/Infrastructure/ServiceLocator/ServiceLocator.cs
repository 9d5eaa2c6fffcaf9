/*
 * Gives static access to services in the MvvmCross IoC container for code that cannot receive them
 * through a constructor. Every property access resolves again, so whether callers share an
 * instance depends on how each type is registered. The logger factory defers resolution until its
 * delegate is invoked.
 */
using EasyStorage.Common.Infrastructure.Logger;
using EasyStorage.Mobile.Core.Infrastructure.Dispatchers;
using EasyStorage.Mobile.Core.Infrastructure.Logger;
using EasyStorage.Mobile.Core.Infrastructure.SignalR;
using MvvmCross;
using MvvmCross.Plugin.Messenger;

namespace EasyStorage.Mobile.Core.Infrastructure.ServiceLocator
{
    public static class ServiceLocator
    {
        public static IMainThreadSafeDispatcher MainThreadSafeDispatcher => Mvx.IoCProvider.Resolve<IMainThreadSafeDispatcher>();
        public static IMvxMessenger Messenger => Mvx.IoCProvider.Resolve<IMvxMessenger>();
        public static ISignalRService SignalRService => Mvx.IoCProvider.Resolve<ISignalRService>();
        public static Func<ILoggerServiceBase> LoggerServiceFactory => () => Mvx.IoCProvider.Resolve<ILoggerServiceBase>();
        /// <summary>
        /// Resolves a logger generic over TContext on every call.
        /// </summary>
        public static ILoggerService<TContext> CreateLoggerService<TContext>() where TContext : class => Mvx.IoCProvider.Resolve<ILoggerService<TContext>>();
        public static LoggerLastUserActionsService LoggerLastUserActionsService => Mvx.IoCProvider.Resolve<LoggerLastUserActionsService>();

        public static T Resolve<T>() where T : class
        {
            return Mvx.IoCProvider.Resolve<T>();
        }
    }
}
