/*
 * Finds the broadest language culture of a culture by walking up its chain of parent cultures.
 */
using System.Globalization;

namespace EasyStorage.Common.Infrastructure.Extensions
{
    public static class CultureExtensions
    {
        private static IEnumerable<CultureInfo> GetHierarchy(this CultureInfo culture)

        {
            // The loop yields the culture and each of its parents, and stops before the invariant
            // culture. For example, en-US yields en-US and then en.
            while (!culture.Equals(CultureInfo.InvariantCulture))

            {
                yield return culture;
                culture = culture.Parent;
            }
        }

        public static CultureInfo GetLanguage(this CultureInfo culture)
        {
            // In that example the result is en. The invariant culture has no hierarchy at all, so
            // it gives null.
            return culture.GetHierarchy().LastOrDefault();
        }
    }
}
