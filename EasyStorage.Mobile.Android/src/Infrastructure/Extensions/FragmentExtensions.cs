/*
 * Helpers for fragments that wrap a named .NET event in an observable and set the hosting
 * activity's action bar subtitle from a string resource.
 */
using AndroidX.AppCompat.App;
using AndroidX.Fragment.App;
using EasyStorage.Mobile.Android.Infrastructure.BaseFragments;
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;
using System.Reactive;
using System.Reactive.Linq;

namespace EasyStorage.Mobile.Android.Infrastructure.Extensions;

public static class FragmentExtensions
{
    public static IObservable<EventPattern<T>> InitObservableFromEvent<T, TK>(this FragmentBase<TK> fragment, object target, string eventName) where TK : BaseViewModel
    {
        return Observable.FromEventPattern<T>(target, eventName);
    }
    
    public static void SetSubtitle<T>(this FragmentBase<T> current, int res) where T : BaseViewModel
    {
        if (current.Activity is AppCompatActivity compatContext)
        {
            // Does nothing outside an AppCompatActivity, and expects that activity to have a
            // support action bar.
            compatContext.SupportActionBar!.SetSubtitle(res);
        }
    }
}
