/*
 * Reads refresh-cache data for an IRefreshCacheInput. GetObjects yields JSON objects
 * synchronously, while GetCacheRecordsAsync returns cache keys asynchronously.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace Velrilin.Attachments.Spectrum.Shared.refresh_cache {
    public interface IRefreshCacheDataReader {
        IEnumerable<JObject> GetObjects(IRefreshCacheInput input);
        Task<IEnumerable<IRefreshCacheKey>> GetCacheRecordsAsync<T>(T input) where T : IRefreshCacheInput;
    }
}
