/*
 * Collects cache records that match the filters for one data object, one page of 500 at a time,
 * and flattens each record's Data payload into one list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Velrilin.Core;
using Velrilin.Core.Client;

namespace Velrilin.Attachments.Spectrum.Extensions
{
    public static class AppNetworkExplorerClientExtensions
    {
        private const int PageSize = 500;

        public static async Task<IEnumerable<T>> GetKeyValuesFromCacheRecords<T>(this IAppNetworkExplorerClient appNetworkExplorerClient, int subscriberId,
            string[] outputFields, int dataObjectId, List<ExplorerFilter> explorerFilters)
        {
            // Page numbering starts at 1. Every request passes the same filters and output fields,
            // so each later page continues the same query.
            PaginatedResponse<Velrilin.Core.InterfaceSystem.CacheRecord<T>> firstPage = await appNetworkExplorerClient.GetCacheRecords<T>(subscriberId, dataObjectId, explorerFilters,
                1, PageSize, outputFields);
            if (firstPage == null)
            {
                // A null first page yields an empty list, not null.
                return new List<T>();
            }

            List<T> finaldata = new List<T>();

            finaldata.AddRange(firstPage.Data.Select(s => s.Data));
            // Keeps requesting the page after the last one returned while PageIndex is below
            // PageTotal, so no page past the end is asked for.
            while (firstPage != null && firstPage.PageIndex < firstPage.PageTotal)
            {
                // The next index comes from the page just received. With PageTotal 3, this fetches
                // pages 2 and 3, and then PageIndex equals PageTotal. A null page also ends the
                // loop.
                firstPage = await appNetworkExplorerClient.GetCacheRecords<T>(subscriberId, dataObjectId,
                    explorerFilters, firstPage.PageIndex + 1, PageSize, outputFields);
                if (firstPage != null)
                {
                    if (firstPage.Data?.Any() == true)
                    {
                        finaldata.AddRange(firstPage.Data.Where(o => o.Data != null).Select(s => s.Data));
                    }
                }
            }

            return finaldata;
        }
    }
}
