/*
 * The Velrilin network API client. It queues actions, pages through cached data objects, and
 * creates or updates data objects. Each call takes a subscriber code first and an optional
 * cancellation token.
 */
using Newtonsoft.Json.Linq;
using Velrilin.Core.InterfaceSystem;
using System.Threading;
using System.Threading.Tasks;

namespace Velrilin.Core
{
    public interface IVelrilinNetworkApiClient
    {
        Task<QueueActionResponse> QueueActionAsync(string subscriberCode, ActionPath actionPath, object actionBody, CancellationToken cancellationToken = default);
        /// <summary>
        /// Pass a null continuationToken to get the first page and each returned token to get the
        /// next. By default a page holds at most 1000 records.
        /// </summary>
        Task<GetCachedDataObjectsResponse<JObject>> GetDataObjectsFromCacheAsync(string subscriberCode, DataObjectPath dataObjectPath, string? continuationToken = null, int limit = 1000, CancellationToken cancellationToken = default);
        /// <summary>
        /// The key picks the record to update, and keyName is optional.
        /// </summary>
        Task<UpdateDataObjectResponse> UpdateDataObjectAsync(string subscriberCode, DataObjectPath dataObjectPath, object dataObjectBody, string key, string? keyName = null, CancellationToken cancellationToken = default);
        Task<CreateDataObjectResponse> CreateDataObjectAsync(string subscriberCode, DataObjectPath dataObjectPath, object dataObjectBody, CancellationToken cancellationToken = default);
    }
}
