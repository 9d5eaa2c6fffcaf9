// Stand-in for MvvmCross (not served here): 002 has only `using MvvmCross.ValueConverters;` (no type from it);
// this internal type makes the namespace exist.
namespace MvvmCross.ValueConverters;

internal static class MvxValueConvertersNamespace
{
}
