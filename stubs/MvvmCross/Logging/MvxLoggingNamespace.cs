// Stand-in for MvvmCross (not served here): 003 has only `using MvvmCross.Logging;` (no type from it);
// this internal type makes the namespace exist.
namespace MvvmCross.Logging;

internal static class MvxLoggingNamespace
{
}
