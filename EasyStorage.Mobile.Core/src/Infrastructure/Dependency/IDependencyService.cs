/*
 * Resolves an instance of a reference type T on demand, outside constructor injection.
 */
namespace EasyStorage.Mobile.Core.Infrastructure.Dependency;

public interface IDependencyService
{
    T Resolve<T>() where T : class;
}
