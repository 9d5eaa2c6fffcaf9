// Stand-in for MvvmCross (not served here): the static entry to the IoC container.
using MvvmCross.IoC;

namespace MvvmCross;

public static class Mvx
{
    /// <summary>Set by <see cref="MvxIoCProvider.Initialize"/>; null until then.</summary>
    public static IMvxIoCProvider? IoCProvider { get; internal set; }
}
