using Newtonsoft.Json.Linq;
using Velrilin.Core;
using Velrilin.Core.Client;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Velrilin.Attachments.Sage300.Extensions
{
    public static class AppNetworkExplorerClientExtensions
    {
        private const int PageSize = 500;

        /// <summary>
        ///     Looks for <see cref="T"/> inside of CacheRecords that have data stored in a mailbox
        ///     for a data object. Gets all records.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="appNetworkExplorerClient"></param>
        /// <param name="subscriberId"></param>
        /// <param name="outputFields"></param>
        /// <param name="dataObjectId"></param>
        /// <param name="explorerFilters"></param>
        /// <returns></returns>
        public static async Task<IEnumerable<T>> GetKeyValuesFromCacheRecords<T>(this IAppNetworkExplorerClient appNetworkExplorerClient, int subscriberId,
            string[] outputFields, int dataObjectId, List<ExplorerFilter> explorerFilters)
        {
            // Pages are 1-based and hold up to 500 records; only the requested output fields are
            // returned for each record.
            var countedObjectsResponse = await appNetworkExplorerClient.GetCacheRecords<T>(
                subscriberId,
                dataObjectId,
                explorerFilters,
                1, PageSize, outputFields
            );

            // A null first response yields an empty list rather than null, so callers can
            // enumerate without checking.
            if (countedObjectsResponse == null) return new List<T>();

            var result = new List<T>();
            // Unlike the later pages, the first page is not filtered for null Data, so null
            // entries from page 1 reach the result.
            result.AddRange(countedObjectsResponse.Data.Select(s => s.Data));

            // The loop keeps going while the last page index is below the page total; with 3
            // pages it asks for pages 2 and 3. It stops once a response carries PageIndex equal
            // to PageTotal, and a null response here would throw on the next check.
            while (countedObjectsResponse.PageIndex < countedObjectsResponse.PageTotal)
            {
                countedObjectsResponse = await appNetworkExplorerClient.GetCacheRecords<T>(
                    subscriberId,
                        dataObjectId,
                    explorerFilters,
                    countedObjectsResponse.PageIndex + 1,
                    PageSize, outputFields
                );

                // A null or empty page adds nothing; the condition on the loop still decides
                // whether paging continues.
                if (countedObjectsResponse?.Data != null && countedObjectsResponse.Data.Any())
                {
                    result.AddRange(countedObjectsResponse.Data.Where(o => o.Data != null)
                        .Select(s => s.Data));
                }
            }

            return result;
        }
        /// <summary>
        ///     Looks for <see cref="T"/> inside of CacheRecords that have data stored in a mailbox
        ///     for a data object. Gets all records.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="appNetworkExplorerClient"></param>
        /// <param name="subscriberId"></param>
        /// <param name="dataObjectId"></param>
        /// <param name="explorerFilters"></param>
        /// <returns></returns>
        public static async Task<IEnumerable<T>> GetObjectsFromCacheRecords<T>(this IAppNetworkExplorerClient appNetworkExplorerClient, int subscriberId,
            int dataObjectId, List<ExplorerFilter> explorerFilters)
        {
            // Same paging as GetKeyValuesFromCacheRecords, except that null output fields ask for
            // whole objects.
            var countedObjectsResponse = await appNetworkExplorerClient.GetCacheRecords<T>(
                subscriberId,
                dataObjectId,
                explorerFilters,
                1,
                PageSize,
                null
            );

            if (countedObjectsResponse == null) return new List<T>();

            var result = new List<T>();
            result.AddRange(countedObjectsResponse.Data.Select(s => s.Data));

            // With 2 pages this asks for page 2, and ends once the returned PageIndex
            // reaches PageTotal.
            while (countedObjectsResponse.PageIndex < countedObjectsResponse.PageTotal)
            {
                countedObjectsResponse = await appNetworkExplorerClient.GetCacheRecords<T>(
                    subscriberId,
                    dataObjectId,
                    explorerFilters,
                    countedObjectsResponse.PageIndex + 1,
                    PageSize,
                    null
                );

                if (countedObjectsResponse?.Data != null && countedObjectsResponse.Data.Any())
                {
                    result.AddRange(countedObjectsResponse.Data.Where(o => o.Data != null)
                        .Select(s => s.Data));
                }
            }

            return result;
        }
    }
}
