using System;
using System.Collections.Generic;
using System.Linq;

namespace PriviNia.Core.Extensions
{
    public static class EnumerableExtensions
    {
        /// <summary>
        /// Splits the sequence into batches of at most <paramref name="size"/> items, in order; only
        /// the last batch may be shorter. The source is read once, as the batches are read.
        /// </summary>
        public static IEnumerable<IEnumerable<T>> Batch<T>(this IEnumerable<T> source, int size)
        {
            if (source == null) throw new ArgumentNullException(nameof(source));
            if (size <= 0) throw new ArgumentOutOfRangeException(nameof(size));

            var batch = new List<T>(size);
            foreach (var item in source)
            {
                batch.Add(item);
                if (batch.Count == size)
                {
                    yield return batch;
                    batch = new List<T>(size);
                }
            }

            if (batch.Count > 0)
            {
                yield return batch;
            }
        }

        /// <summary>
        /// True when the sequence is not null and holds at least one item.
        /// </summary>
        public static bool IsAny<T>(this IEnumerable<T> source)
        {
            return source != null && source.Any();
        }
    }
}
