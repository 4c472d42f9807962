using Velrilin.Core.Action;
using Velrilin.Core.Client;
using Velrilin.Core.InterfaceSystem;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Velrilin.Core
{
    public interface IAppNetworkExplorerClient
    {
        /// <summary>
        /// Paging is 1-based: pageNumber 1 with pageSize 10 returns records 1 to 10, and page 2
        /// returns 11 to 20.
        /// </summary>
        Task<PaginatedResponse<CacheRecord<T>>> GetCacheRecords<T>(
            int subscriberId,
            int dataObjectId,
            IEnumerable<ExplorerFilter>? filters = null,
            int pageNumber = 1,
            int pageSize = 10,
            string[]? selectProperties = null
        );

        /// <summary>
        /// This overload addresses the record by an explicit partition key string.
        /// </summary>
        Task<CacheRecord<T>?> GetCacheRecord<T>(
            string partitionKey,
            Guid cacheId,
            string[]? selectProperties = null
        );

        /// <summary>
        /// This overload addresses it by subscriber instead; both return null when nothing is
        /// found.
        /// </summary>
        Task<CacheRecord<T>?> GetCacheRecord<T>(
            int subscriberId,
            Guid cacheId,
            string[]? selectProperties = null
        );

        /// <summary>
        /// Input and output JSON are left out by default to keep payloads small; set the flags to
        /// include them.
        /// </summary>
        Task<PaginatedResponse<AppNetworkExplorerActionInstance>> GetActions(
            ListActionsRequest request,
            bool includeInput = false,
            bool includeOutput = false,
            int pageNumber = 1,
            int pageSize = 10
        );

        /// <summary>
        /// Get Actions of a specific status and Action Path
        /// </summary>
        Task<PaginatedResponse<AppNetworkExplorerActionInstance>> GetActionsByStatusAndPath(
            int subscriberId,
            ActionStatus status,
            ActionPath actionPath,
            bool includeInput = false,
            bool includeOutput = false,
            int pageNumber = 1,
            int pageSize = 10
        );

        /// <summary>
        /// NOTE: This method facilitates the use of streams for pulling data records from the cache which cannot have a logical limit on the depth of the results. 
        /// When using this method, the request body should not include pageNumber or pageSize, and continuationToken
        /// </summary>
        Task<CacheRecordsV2Response<T>> GetCacheRecordsStream<T>(CacheRecordsRequestV2 request);
    }
}
