/*
 * Resolves services for shared code by handing each request to the MvvmCross IoC container.
 */
using MvvmCross;
using EasyStorage.Mobile.Core.Infrastructure.Dependency;

namespace EasyStorage.Mobile.Android.Infrastructure.Dependency;

public class DependencyService : IDependencyService
{
    public T Resolve<T>() where T : class
    {
        return Mvx.IoCProvider!.Resolve<T>();
    }
}
