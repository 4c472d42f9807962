/*
 * Configures the shared refresh-cache pipeline for job cost transaction history: it supplies
 * TransactionHistoryDataReader as the data source, the cache endpoint path, and how records are
 * keyed and compared. Every record is identified by its __Aggregated_Id alone, whether keys are
 * pulled from source rows, turned into diff cache keys or compared.
 */
using Velrilin.Attachments.Spectrum.Api;
using PriviNia.Core;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Spectrum.ConfigModels;
using Velrilin.Attachments.Spectrum.Shared.refresh_cache;
using Velrilin.Attachments.Spectrum.SystemInterfaces.jc._1.transaction_history._Model;
using Velrilin.Core;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net.Http;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.jc._1.transaction_history.refresh_cache
{
    public class RefreshCacheTransactionHistoryHandler : RefreshCacheHandlerBase<RefreshCacheTransactionHistoryInput>
    {
        public RefreshCacheTransactionHistoryHandler(GnetLogger.ILogger logger,
            SpectrumSystemConfig spectrumSystemConfig, IApiClientResolver apiClientResolver,
            ServiceConfigurationBase serviceConfig, IDataObjectChangeDetectorProvider dataObjectChangeDetectorProvider,
            IHttpClientFactory httpClientFactory, IOrganizationContext organizationContext,
            IAppNetworkExplorerClient appNetworkExplorerClient) : base(
            logger, spectrumSystemConfig, apiClientResolver, serviceConfig, dataObjectChangeDetectorProvider,
            httpClientFactory, organizationContext)
        {
            _refreshCacheDataReader = new TransactionHistoryDataReader(spectrumSystemConfig, logger, httpClientFactory, appNetworkExplorerClient, organizationContext);
            // Must equal the path GetCacheRecordsAsync resolves, or the key lists from source and
            // cache would refer to different data objects.
            _objectCacheEndpoint = "spectrum/jc/1/transaction_history";
            
        }

        protected override IEqualityComparer<IRefreshCacheKey> GetComparer()
        {
            return new RefreshCacheTransactionHistoryCompare();
        }
        /// <summary>
        /// A key with id "1J100" gives "aggregatedId/1J100"; keys of any other type give null.
        /// </summary>
        protected override string GetDiffCacheKey(IRefreshCacheKey key)
        {
            if (key is TransactionHistoryKey knownKey)
            {
                return $"aggregatedId/{knownKey.__Aggregated_Id}";
            }
            return null;
        }
        protected override IEnumerable<IRefreshCacheKey> GetKeyFields(
            IEnumerable<JObject> data)
        {
            // Reads the id that GetObjects stamped onto each row.
            return data.Select(k => new TransactionHistoryKey()
            {
                __Aggregated_Id = k["__Aggregated_Id"].Value<string>()

            });
        }
    }
    class RefreshCacheTransactionHistoryCompare : IEqualityComparer<IRefreshCacheKey>
    {
        /// <summary>
        /// Keys are equal only when both are TransactionHistoryKey with the same id, compared
        /// ordinally and case-sensitively by string ==; mixed key types are never equal.
        /// </summary>
        public bool Equals(IRefreshCacheKey x, IRefreshCacheKey y)
        {
            if (x is TransactionHistoryKey knownKeyX)
            {
                if (y is TransactionHistoryKey knownKeyY)
                    return knownKeyX.__Aggregated_Id == knownKeyY.__Aggregated_Id;
            }

            return false;
        }

        /// <summary>
        /// Every key hashes to 0, so hashed sets and lookups using this comparer place all keys
        /// together and tell them apart only through Equals.
        /// </summary>
        public int GetHashCode(IRefreshCacheKey codeh)
        {
            return 0;
        }
    }
}
