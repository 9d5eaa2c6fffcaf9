// Stand-in for MvvmCross (not served here): bulk registration of an assembly's types
// (assembly.CreatableTypes().EndingWith(..).AsInterfaces().RegisterAsLazySingleton(), .AsTypes().RegisterAsDynamic()),
// into Mvx.IoCProvider.
using System.Reflection;
using System.Runtime.CompilerServices;

namespace MvvmCross.IoC;

/// <summary>A concrete type and the service types it is to be registered under.</summary>
public sealed record MvxTypeRegistration(Type ImplementationType, IReadOnlyList<Type> ServiceTypes);

public static class MvxTypeExtensions
{
    /// <summary>Concrete, non-generic classes with a public constructor.</summary>
    public static IEnumerable<Type> CreatableTypes(this Assembly assembly)
    {
        Type?[] types;
        try
        {
            types = assembly.GetTypes();
        }
        catch (ReflectionTypeLoadException exception)
        {
            types = exception.Types;
        }

        return types.OfType<Type>()
            .Where(t => t.IsClass && !t.IsAbstract && !t.ContainsGenericParameters
                        && !typeof(Delegate).IsAssignableFrom(t)
                        && !t.IsDefined(typeof(CompilerGeneratedAttribute), false)
                        && t.GetConstructors().Length > 0)
            .ToList();
    }

    public static IEnumerable<Type> EndingWith(this IEnumerable<Type> types, string suffix)
        => types.Where(t => t.Name.EndsWith(suffix, StringComparison.Ordinal));

    public static IEnumerable<MvxTypeRegistration> AsInterfaces(this IEnumerable<Type> types)
        => types.Select(t => new MvxTypeRegistration(t, t.GetInterfaces()));

    public static IEnumerable<MvxTypeRegistration> AsTypes(this IEnumerable<Type> types)
        => types.Select(t => new MvxTypeRegistration(t, new[] { t }));

    /// <summary>One instance per implementation type, shared by all its service types, made at the first resolve.</summary>
    public static void RegisterAsLazySingleton(this IEnumerable<MvxTypeRegistration> registrations)
    {
        var provider = CurrentProvider();
        foreach (var registration in registrations)
        {
            var implementationType = registration.ImplementationType;
            var shared = MvxIoCProvider.Once(() => provider.IoCConstruct(implementationType));
            foreach (var serviceType in registration.ServiceTypes)
                provider.RegisterSingleton(serviceType, shared);
        }
    }

    /// <summary>A new instance on every resolve.</summary>
    public static void RegisterAsDynamic(this IEnumerable<MvxTypeRegistration> registrations)
    {
        var provider = CurrentProvider();
        foreach (var registration in registrations)
        {
            foreach (var serviceType in registration.ServiceTypes)
                provider.RegisterType(serviceType, registration.ImplementationType);
        }
    }

    private static IMvxIoCProvider CurrentProvider()
        => Mvx.IoCProvider ?? throw new InvalidOperationException("IoC: call MvxIoCProvider.Initialize() first.");
}
