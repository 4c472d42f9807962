/*
 * Reader for cache refreshes: returns records as JSON objects for an input, and asynchronously
 * returns the integer key IDs already cached.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Velrilin.Attachments.Vista.shared.refresh_cache
{
    public interface IRefreshCacheDataReader
    {
        IEnumerable<JObject> GetObjects(IRefreshCacheInput input);
        Task<IEnumerable<int>> GetKeyIdsOfCachedRecordsAsync<T>(T input) where T : IRefreshCacheInput;
    }
}
