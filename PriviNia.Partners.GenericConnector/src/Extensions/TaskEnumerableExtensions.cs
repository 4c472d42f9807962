using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace PriviNia.Partners.GenericConnector
{
    internal static class TaskEnumerableExtensions
    {
        /// <summary>
        /// Runs the action on every item, at most maxDegreeOfParallelism at a time, and completes
        /// when all have; the first failure is rethrown after they end.
        /// </summary>
        public static async Task ForEachParallelAsync<T>(this IEnumerable<T> source, int maxDegreeOfParallelism, Func<T, Task> action)
        {
            using (var throttle = new SemaphoreSlim(maxDegreeOfParallelism))
            {
                await Task.WhenAll(source.Select(async item =>
                {
                    await throttle.WaitAsync();
                    try
                    {
                        await action(item);
                    }
                    finally
                    {
                        throttle.Release();
                    }
                }));
            }
        }
    }
}
