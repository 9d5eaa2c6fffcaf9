using Android.Text;
using EasyStorage.Common.Infrastructure.Extensions;
using EasyStorage.Mobile.Core.Infrastructure.ServiceLocator;
using System.Reactive;

namespace EasyStorage.Mobile.Android.Infrastructure.Extensions;

public static class ObservableExtensions
{
    public static IDisposable SubscribeWhenChanged(this IObservable<EventPattern<TextChangedEventArgs>> source, Func<EventPattern<TextChangedEventArgs>, Task> onNext)
    {
        return source.Subscribe(e =>
        {
            if (e.EventArgs.BeforeCount != e.EventArgs.AfterCount)
            {
                onNext(e).LogExceptionIfAny(ServiceLocator.LoggerServiceFactory);
            }
        });
    }
    
    public static IDisposable Subscribe(this IObservable<EventPattern<EventArgs>> source, Func<EventPattern<EventArgs>, Task> onNext)
    {
        return source.Subscribe(e =>
        {
            onNext(e).LogExceptionIfAny(ServiceLocator.LoggerServiceFactory);
        });
    }
}
