/*
 * Reads cache records from the app network explorer and follows continuation tokens until all
 * pages are collected. It also offers a shortcut that projects only the KeyID of each record.
 */
using Velrilin.Attachments.Vista.shared.refresh_cache;
using Velrilin.Core;
using Velrilin.Core.Client;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Velrilin.Attachments.Vista.ExtensionMethods
{
    public static class AppNetworkExplorerClientExtensions
    {
        /// <summary>
        /// Asks the service to select only the KeyID property, reads each record into KeyIDModel
        /// and returns just those integers. An empty cache yields an empty sequence.
        /// </summary>
        public static async Task<IEnumerable<int>> GetKeyIDsFromCacheRecords(this IAppNetworkExplorerClient appNetworkExplorerClient, int subscriberId, int dataObjectId,
            List<ExplorerFilter> explorerFilters)
        {
            var selectProperties = new string[] { nameof(KeyIDModel.KeyID) };
            return (await appNetworkExplorerClient.GetObjectsFromCacheRecords<KeyIDModel>(subscriberId, dataObjectId,
                explorerFilters, selectProperties)).Select(s => s.KeyID);
        }

        public static async Task<IEnumerable<T>> GetObjectsFromCacheRecords<T>(this IAppNetworkExplorerClient appNetworkExplorerClient, int subscriberId, int dataObjectId,
            IEnumerable<ExplorerFilter> explorerFilters, IEnumerable<string> selectProperties = null)
        {
            var request = new CacheRecordsRequestV2()
            {
                WorkspaceId = subscriberId,
                DataObjectId = dataObjectId,
                Filters = explorerFilters,
                SelectProperties = selectProperties
            };
            var cacheRecords = new List<T>();

            // One request object is reused, so the token from each page is sent with the next
            // call. The loop stops on the first page with no documents, even if that page has a
            // token, or on a null token. With three pages where the third returns a null token,
            // the records from all three are kept.
            while (true)
            {
                var response = await appNetworkExplorerClient.GetCacheRecordsStream<T>(request);
                if (!response.Documents.Any())
                    break;

                cacheRecords.AddRange(response.Documents.Select(s => s.Data));
                if (response.ContinuationToken == null) break;
                request.ContinuationToken = response.ContinuationToken;
            }
            // All pages are buffered in memory before anything is returned.
            return cacheRecords;
        }
    }
}
