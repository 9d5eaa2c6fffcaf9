/*
 * Subscribes async handlers to event observables without awaiting them; each returned task is
 * passed to LogExceptionIfAny so that its failures are logged.
 */
using Android.Text;
using EasyStorage.Common.Infrastructure.Extensions;
using EasyStorage.Mobile.Core.Infrastructure.ServiceLocator;
using System.Reactive;

namespace EasyStorage.Mobile.Android.Infrastructure.Extensions;

public static class ObservableExtensions
{
    public static IDisposable SubscribeWhenChanged(this IObservable<EventPattern<TextChangedEventArgs>> source, Func<EventPattern<TextChangedEventArgs>, Task> onNext)
    {
        // Kept per subscription; an event whose counts match and whose text equals the last seen
        // text is skipped, such as a repeated TextChanged with unchanged text.
        string? lastText = null;
        return source.Subscribe(e =>
        {
            var text = e.EventArgs.Text?.ToString();
            if (e.EventArgs.BeforeCount != e.EventArgs.AfterCount || text != lastText)
            {
                onNext(e).LogExceptionIfAny(ServiceLocator.LoggerServiceFactory);
            }
            lastText = text;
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
