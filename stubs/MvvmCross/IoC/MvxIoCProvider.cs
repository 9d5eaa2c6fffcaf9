// Stand-in for MvvmCross (not served here): a small IoC container with singletons, lazy singletons,
// dynamic (per-resolve) types, open generics and constructor injection.
using System.Reflection;

namespace MvvmCross.IoC;

public class MvxIoCProvider : IMvxIoCProvider
{
    private readonly object _lock = new();
    private readonly Dictionary<Type, Func<object>> _resolvers = new();
    private readonly Dictionary<Type, Type> _openGenerics = new();

    [ThreadStatic]
    private static HashSet<Type>? _underConstruction;

    /// <summary>Creates a new container, makes it <see cref="Mvx.IoCProvider"/> and registers it as <see cref="IMvxIoCProvider"/>.</summary>
    public static IMvxIoCProvider Initialize()
    {
        var provider = new MvxIoCProvider();
        provider.RegisterSingleton<IMvxIoCProvider>(provider);
        Mvx.IoCProvider = provider;
        return provider;
    }

    public T Resolve<T>() => (T)Resolve(typeof(T));

    /// <summary>Registered types first; an unregistered concrete class is constructed with injected parameters.</summary>
    public object Resolve(Type type)
    {
        if (TryGetResolver(type, out var resolver))
            return resolver();
        if (IsConstructible(type))
            return IoCConstruct(type);
        // This stub builds unregistered concrete classes and reports failures as
        // InvalidOperationException, whereas MvvmCross's container throws MvxIoCResolveException.
        throw new InvalidOperationException($"IoC: nothing is registered for {type.FullName}.");
    }

    public object IoCConstruct(Type type)
    {
        if (!IsConstructible(type))
            throw new InvalidOperationException($"IoC: {type.FullName} is not a concrete class with a public constructor.");

        var underConstruction = _underConstruction ??= new HashSet<Type>();
        if (!underConstruction.Add(type))
            throw new InvalidOperationException($"IoC: circular dependency while constructing {type.FullName}.");
        try
        {
            var constructor = ChooseConstructor(type);
            var arguments = constructor.GetParameters().Select(ResolveParameter).ToArray();
            return constructor.Invoke(BindingFlags.DoNotWrapExceptions, null, arguments, null);
        }
        finally
        {
            underConstruction.Remove(type);
        }
    }

    public void RegisterSingleton<TInterface>(TInterface instance) where TInterface : class
    {
        ArgumentNullException.ThrowIfNull(instance);
        Set(typeof(TInterface), () => instance);
    }

    public void RegisterSingleton<TInterface>(Func<TInterface> factory) where TInterface : class
    {
        ArgumentNullException.ThrowIfNull(factory);
        RegisterSingleton(typeof(TInterface), () => factory());
    }

    public void RegisterSingleton(Type serviceType, Func<object> factory)
    {
        ArgumentNullException.ThrowIfNull(factory);
        Set(serviceType, Once(factory));
    }

    public void RegisterType<TInterface, TType>() where TInterface : class where TType : class, TInterface
        => RegisterType(typeof(TInterface), typeof(TType));

    public void RegisterType<TType>() where TType : class
        => RegisterType(typeof(TType), typeof(TType));

    public void RegisterType(Type serviceType, Type implementationType)
    {
        if (serviceType.IsGenericTypeDefinition)
        {
            if (!implementationType.IsGenericTypeDefinition)
                throw new ArgumentException($"IoC: {serviceType} is open, so {implementationType} must be open too.");
            lock (_lock)
                _openGenerics[serviceType] = implementationType;
            return;
        }

        if (!serviceType.IsAssignableFrom(implementationType))
            throw new ArgumentException($"IoC: {implementationType} is not a {serviceType}.");
        Set(serviceType, () => IoCConstruct(implementationType));
    }

    /// <summary>Wraps a factory so that it runs once; a factory that throws runs again at the next call.</summary>
    internal static Func<object> Once(Func<object> factory)
    {
        var gate = new object();
        object? instance = null;
        return () =>
        {
            lock (gate)
                return instance ??= factory() ?? throw new InvalidOperationException("IoC: a singleton factory returned null.");
        };
    }

    private void Set(Type serviceType, Func<object> resolver)
    {
        lock (_lock)
            _resolvers[serviceType] = resolver;
    }

    private bool TryGetResolver(Type type, out Func<object> resolver)
    {
        lock (_lock)
        {
            if (_resolvers.TryGetValue(type, out resolver!))
                return true;

            if (type.IsGenericType && !type.ContainsGenericParameters
                && _openGenerics.TryGetValue(type.GetGenericTypeDefinition(), out var openImplementation))
            {
                var closed = openImplementation.MakeGenericType(type.GetGenericArguments());
                resolver = () => IoCConstruct(closed);
                return true;
            }
        }

        return false;
    }

    private static bool IsConstructible(Type type)
        => type.IsClass && !type.IsAbstract && !type.ContainsGenericParameters
           && type != typeof(string) && !typeof(Delegate).IsAssignableFrom(type)
           && type.GetConstructors().Length > 0;

    private bool CanSupply(ParameterInfo parameter)
        => parameter.HasDefaultValue || TryGetResolver(parameter.ParameterType, out _) || IsConstructible(parameter.ParameterType);

    /// <summary>The public constructor with the most parameters that can all be supplied.</summary>
    private ConstructorInfo ChooseConstructor(Type type)
    {
        foreach (var constructor in type.GetConstructors().OrderByDescending(c => c.GetParameters().Length))
        {
            if (constructor.GetParameters().All(CanSupply))
                return constructor;
        }

        throw new InvalidOperationException($"IoC: no constructor of {type.FullName} has parameters that can all be resolved.");
    }

    private object? ResolveParameter(ParameterInfo parameter)
    {
        if (TryGetResolver(parameter.ParameterType, out var resolver))
            return resolver();
        if (parameter.HasDefaultValue)
            return parameter.DefaultValue;
        return IoCConstruct(parameter.ParameterType);
    }
}
