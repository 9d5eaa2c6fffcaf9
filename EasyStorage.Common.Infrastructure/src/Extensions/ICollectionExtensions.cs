/*
 * Removes each listed item with its own ICollection.Remove call, so an item that is absent is
 * skipped and an item listed twice gets two removal attempts.
 */
using System.Collections.Generic;

namespace EasyStorage.Common.Infrastructure.Extensions
{
    public static class ICollectionExtensions
    {
        public static void RemoveAll<T>(this ICollection<T> source, IEnumerable<T> itemsToRemove)
        {
            foreach (var item in itemsToRemove)
            {
                source.Remove(item);
            }
        }
    }
}
