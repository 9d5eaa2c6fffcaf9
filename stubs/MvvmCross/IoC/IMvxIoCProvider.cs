// Stand-in for MvvmCross (not served here): the IoC container interface 002 registers into and 003 resolves from.
namespace MvvmCross.IoC;

public interface IMvxIoCProvider
{
    T Resolve<T>();

    object Resolve(Type type);

    /// <summary>Creates a new instance of a concrete type, injecting its constructor's parameters.</summary>
    object IoCConstruct(Type type);

    void RegisterSingleton<TInterface>(TInterface instance) where TInterface : class;

    /// <summary>The factory runs once, at the first resolve.</summary>
    void RegisterSingleton<TInterface>(Func<TInterface> factory) where TInterface : class;

    /// <summary>The factory runs once, at the first resolve.</summary>
    void RegisterSingleton(Type serviceType, Func<object> factory);

    /// <summary>A new <typeparamref name="TType"/> on every resolve.</summary>
    void RegisterType<TInterface, TType>() where TInterface : class where TType : class, TInterface;

    void RegisterType<TType>() where TType : class;

    /// <summary>A new instance on every resolve; open generic definitions are closed with the requested arguments.</summary>
    void RegisterType(Type serviceType, Type implementationType);
}
