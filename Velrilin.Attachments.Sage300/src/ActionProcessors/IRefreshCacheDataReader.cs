/*
 * Contract for reading refresh-cache data for an IRefreshCacheInput: GetObjects returns JSON
 * objects synchronously, while GetCacheRecordsAsync returns cache keys asynchronously.
 */
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Sage300.ActionProcessors.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Velrilin.Attachments.Sage300.ActionProcessors
{
    public interface IRefreshCacheDataReader
    {
        IEnumerable<JObject> GetObjects(IRefreshCacheInput input);

        Task<IEnumerable<IRefreshCacheKey>> GetCacheRecordsAsync<T>(T input) where T : IRefreshCacheInput;
    }
}
