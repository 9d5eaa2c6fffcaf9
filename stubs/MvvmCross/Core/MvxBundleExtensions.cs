// Stand-in for MvvmCross (not served here): null-safe access to a bundle's data.
using MvvmCross.ViewModels;

namespace MvvmCross.Core;

public static class MvxBundleExtensions
{
    /// <summary>The bundle's data, or null when there is no bundle.</summary>
    public static IDictionary<string, string>? SafeGetData(this IMvxBundle? bundle) => bundle?.Data;
}
