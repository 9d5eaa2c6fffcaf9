/*
 * Sequence helpers: key-matched diffing of two collections, ordering by a list of keys, an overlap
 * test, recursive flattening, conditional dropping of the last item, a filter that sees the last
 * kept item, fixed-size batching and draining an enumerator.
 */
namespace EasyStorage.Common.Infrastructure.Extensions
{
    public static class EnumerableExtensions
	{
		/// <summary>
		/// Added holds left items with no matching right item. Removed holds right items with no
		/// matching left item. Updated pairs matched items whose value keys differ.
		/// </summary>
		public class DiffResult<TAdded, TRemoved>
		{
			public List<TAdded> Added { get; } = new List<TAdded>();
			public List<TRemoved> Removed { get; } = new List<TRemoved>();
			public List<(TAdded, TRemoved)> Updated { get; } = new List<(TAdded, TRemoved)>();
		}

		public static DiffResult<TLeft, TRight> Diff<TLeft, TRight, TMatchKey>(
			this IEnumerable<TLeft> left, 
			IEnumerable<TRight> right,
			Func<TLeft, TMatchKey> leftMatchKey,
			Func<TRight, TMatchKey> rightMatchKey)
		{
			// With no value keys, Updated always stays empty; only differences in the number of
			// items per key are reported.
			return Diff<TLeft, TRight, TMatchKey, object>(left, right, leftMatchKey, rightMatchKey, null, null);
		}

		public static DiffResult<TLeft, TRight> Diff<TLeft, TRight, TMatchKey, TValueKey>(
			this IEnumerable<TLeft> left,
			IEnumerable<TRight> right,
			Func<TLeft, TMatchKey> leftMatchKey,
			Func<TRight, TMatchKey> rightMatchKey,
			Func<TLeft, TValueKey>? leftValueKey,
			Func<TRight, TValueKey>? rightValueKey)
		{
			// Throws when exactly one of the two value-key selectors is given.
			if (leftValueKey != null && rightValueKey == null || leftValueKey == null && rightValueKey != null)
			{
				throw new ArgumentException("Both leftValueKey and rightValueKey should be null or not null");
			}

			var diff = new DiffResult<TLeft, TRight>();
			var leftLookup = left.ToLookup(leftMatchKey);
			var rightLookup = right.ToLookup(rightMatchKey);
			// Each key present on either side is visited once.
			var differentKeys = leftLookup.Select(g => g.Key).Union(rightLookup.Select(g => g.Key));

			foreach (var differentKey in differentKeys)
			{
				var leftLine = leftLookup[differentKey].ToList();
				var rightLine = rightLookup[differentKey].ToList();

				// Items that share a key are paired by position. For example, if key K has three
				// left items and one right item, left[0] is compared with right[0], and left[1]
				// and left[2] go to Added.
				var count = Math.Min(leftLine.Count, rightLine.Count);
				if (leftValueKey != null)
				{
					for (var i = 0; i < count; i++)
					{
						var l = leftLine[i];
						var r = rightLine[i];
						if (!EqualityComparer<TValueKey>.Default.Equals(leftValueKey(l), rightValueKey(r)))
						{
							diff.Updated.Add((l, r));
						}
					}
				}

				if (leftLine.Count > rightLine.Count)
				{
					diff.Added.AddRange(leftLine.Skip(count));
				}

				if (rightLine.Count > leftLine.Count)
				{
					diff.Removed.AddRange(rightLine.Skip(count));
				}
			}

			return diff;
		}

		public static IEnumerable<TResult> SortBy<TResult, TKey>(this IEnumerable<TResult> itemsToSort, IEnumerable<TKey> sortKeys, System.Func<TResult, TKey> matchFunc)
		{
			// The Join follows the order of sortKeys. Items whose key is not in sortKeys are
			// dropped, and a key listed twice yields its items twice.
			return sortKeys.Join(itemsToSort, key => key, matchFunc, (_, iitem) => iitem);
		}

		public static bool Overlapping<T>(this IEnumerable<T> collection, IEnumerable<T> collection1)
		{
			// Both inputs are made into arrays once, so Any and the grouping don't enumerate the
			// sources again.
			IEnumerable<T> first = collection as T[] ?? collection.ToArray();
			IEnumerable<T> second = collection1 as T[] ?? collection1.ToArray();
			// Two empty inputs count as overlapping. Otherwise, because each side is de-duplicated
			// first, a count above 1 means the value occurs on both sides. For example, [1,1] and
			// [2] give false, and [1] and [1,3] give true.
			return !first.Any() && !second.Any()
				? true
				: first.Distinct().Concat(second.Distinct()).GroupBy(x => x).Select(x => new { x.Key, Count = x.Count() }).Any(x => x.Count > 1);
		}
		
		public static IEnumerable<T> SelectRecursively<T>(this T source, Func<T, IEnumerable<T>?> selector)
		{
			// The source itself is left out. The result lists the direct children first, then the
			// descendants of each child in turn. selector(source) is called right away, but deeper
			// calls happen only as the result is enumerated.
			var enumerable = selector(source);
			return enumerable == null 
				? Array.Empty<T>() 
				: enumerable.Concat(enumerable.SelectMany(x => x.SelectRecursively(selector)));
		}

		public static IEnumerable<T> SkipLast<T>(this IEnumerable<T> enumerable, Func<T, bool> predicate)
		{
			// An empty sequence or a null last item leaves the input unchanged. The source may be
			// enumerated up to three times.
			var last = enumerable.LastOrDefault();
			return last != null && predicate(last) ? enumerable.Take(enumerable.Count() - 1) : enumerable;
		}
		
		public static IEnumerable<TSource> Where<TSource>(this IEnumerable<TSource> enumerable, Func<TSource, TSource, int, bool> predicate)
		{
			// The predicate receives the current item, the last item kept so far (default before
			// any item is kept) and the zero-based index among all input items. The result is
			// built eagerly into a list.
			var currentItemIdx = -1;
			return enumerable.Aggregate(new List<TSource>(), (acu, currentItem) => 
			{
				var lastElement = acu.LastOrDefault();
				if (predicate(currentItem, lastElement, ++currentItemIdx))
				{
					acu.Add(currentItem);
				}
				return acu;
			});
		}
		
		public static IEnumerable<IEnumerable<T>> Batch<T>(this IEnumerable<T> collection, int batchSize)
		{
			// The last batch may be smaller than batchSize, and empty input yields no batches.
			// Each full batch is replaced with a new list rather than cleared, so batches already
			// handed out stay intact.
			var nextbatch = new List<T>(batchSize);
			foreach (T item in collection)
			{
				nextbatch.Add(item);
				if (nextbatch.Count == batchSize)
				{
					yield return nextbatch;
					nextbatch = new List<T>();
				}
			}
			if (nextbatch.Count > 0)
				yield return nextbatch;
		}
		
		public static IEnumerable<T> EnumerableRemaining<T>(this IEnumerator<T> enumerator)
		{
			// Enumeration starts from the enumerator's current position, skips items already read,
			// and advances the shared enumerator.
			while (enumerator.MoveNext())
			{
				yield return enumerator.Current;
			}
		}
	}
}
