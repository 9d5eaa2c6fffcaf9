/*
 * Tells which operating system the process runs on.
 */
namespace EasyStorage.Common.Infrastructure.OperatingSystem;

/// <summary>
/// Each method calls the .NET type by its fully qualified name, because the shorter name
/// OperatingSystem resolves to this class.
/// </summary>
public static class OperatingSystem
{
    public static bool IsWindows() => System.OperatingSystem.IsWindows();

    public static bool IsAndroid() => System.OperatingSystem.IsAndroid();

    public static bool IsMacOs() => System.OperatingSystem.IsMacOS();

    public static bool IsLinux() => System.OperatingSystem.IsLinux();
}
