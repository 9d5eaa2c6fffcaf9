/*
 * Applies skip/take windows to queries, given either as a Page or as a From/To Range.
 */
using EasyStorage.Common.Models;
using System.Linq;

namespace EasyStorage.Common.Infrastructure.Extensions
{
    public static class QueryableExtensions
    {
        public static IQueryable<T> Page<T>(this IQueryable<T> query, Page page)
        {
            // Page.Index is used as the skip count itself, not multiplied by Size.
            return query.Skip(page.Index).Take(page.Size);
        }

        public static IQueryable<T> Range<T>(this IQueryable<T> query, EasyStorage.Common.Models.Range range)
        {
            // With From 10 and To 20 the size is 11 when inclusive and 10 when exclusive; Skip(10)
            // starts the window at item 10.
            var size = range.To - range.From + (range.Inclusive ? 1 : 0);
            return query.Page(new Page { Index = range.From, Size = size });
        }
    }
}
