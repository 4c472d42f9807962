/*
 * Reads rows of JCT_CURRENT__TRANSACTION through ISageData, sorted by six key columns and
 * optionally restricted to one job, and attaches a concatenated natural key to each row.
 * GetSage300Objects and GetObjects both run that one query. GetCacheRecordsAsync goes the other
 * way: it fetches the natural keys already cached from the AppNetwork explorer so they can be
 * compared with the rows read. Only the longer constructor supplies the HTTP factory, explorer
 * client and organization context that GetCacheRecordsAsync needs.
 */
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Sage300.ActionProcessors;
using Velrilin.Attachments.Sage300.ActionProcessors.Models;
using Velrilin.Attachments.Sage300.CacheWriters;
using Velrilin.Attachments.Sage300.ConfigModels;
using Velrilin.Attachments.Sage300.DataApi;
using Velrilin.Attachments.Sage300.SystemInterfaces.jc._1.jct_current_transaction.refresh_cache;
using Velrilin.Attachments.Sage300.SystemInterfaces.jc._1._Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using PriviNia.Core;
using Velrilin.Attachments.Sage300.Extensions;
using Velrilin.Core.Client;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.jc._1.jct_current_transaction
{
    public class JctCurrentTransactionDataReader : Sage300DataReaderBase, IRefreshCacheDataReader
    {
        /// <summary>
        /// Order matters here. This array sets both the ORDER BY of the read and the order in which
        /// the columns are joined into the natural key. Reordering it changes every key, so the
        /// keys already cached would no longer equal the new ones.
        /// </summary>
        public static readonly string[] PRIMARY_KEY_COLUMNS = new[] {
            "Job",
            "Cost_Code",
            "Category",
            "Transaction_Type",
            "Run",
            "Sequence",
        };

        protected override IEnumerable<string> UniqueProperties => PRIMARY_KEY_COLUMNS;

        private readonly ISageData<JctDto> _sageDataJob;
        private readonly IHttpClientFactory _httpClientFactory;
        private readonly Velrilin.Core.IAppNetworkExplorerClient _appNetworkExplorerClient;
        private readonly IOrganizationContext _organizationContext;

        /// <summary>
        /// Built this way, the refresh fields stay null and GetCacheRecordsAsync throws.
        /// </summary>
        public JctCurrentTransactionDataReader(Sage300SystemConfig systemConfig, ISageData<JctDto> sageData)
            : base(systemConfig)
        {
            _sageDataJob = sageData;
        }

        /// <summary>
        /// For a cache refresh, which also looks up the keys already cached.
        /// </summary>
        public JctCurrentTransactionDataReader(Sage300SystemConfig systemConfig, ISageData<JctDto> sageData,
            IHttpClientFactory httpClientFactory, Velrilin.Core.IAppNetworkExplorerClient appNetworkExplorerClient, IOrganizationContext organizationContext)
            : this(systemConfig, sageData)
        {
            _httpClientFactory = httpClientFactory;
            _appNetworkExplorerClient = appNetworkExplorerClient;
            _organizationContext = organizationContext;
        }

        protected override IEnumerable<JToken> GetSage300Objects()
        {
            return GetSage300ObjectsFilteredByJob();
        }

        /// <summary>
        /// Any input that is not a JctRefreshCacheInput reads every transaction. A
        /// JctRefreshCacheInput whose Job is null or empty does the same, since the filter is then
        /// dropped.
        /// </summary>
        public IEnumerable<JObject> GetObjects(IRefreshCacheInput input)
        {
            if (!(input is JctRefreshCacheInput data))
                return GetSage300ObjectsFilteredByJob();

            return GetSage300ObjectsFilteredByJob(data.Job);
        }

        /// <summary>
        /// The natural keys of the transactions already cached, of the input's job when it names
        /// one (as GetObjects reads them), so that those no longer in Sage can be deleted.
        /// </summary>
        public async Task<IEnumerable<IRefreshCacheKey>> GetCacheRecordsAsync<T>(T input) where T : IRefreshCacheInput
        {
            if (_httpClientFactory == null)
            {
                throw new ApplicationException("Can't create AppNetwork client");
            }

            var explorerFilters = new List<ExplorerFilter>();
            if (input is JctRefreshCacheInput data && !string.IsNullOrEmpty(data.Job))
            {
                // nameof(data.Job) yields "Job", the cached property compared for equality with
                // the input's job.
                explorerFilters.Add(new ExplorerFilter { PropertyName = nameof(data.Job), Operator = "Equal", Value = data.Job });
            }

            var appNetworkClient = _httpClientFactory.CreateClient("AppNetwork");
            // The data object id is looked up from the same path that JctRefreshCacheHandler sets
            // as its cache endpoint. The keys come back as JctKey records.
            var keys = await _appNetworkExplorerClient.GetObjectsFromCacheRecords<JctKey>(_organizationContext.GetOrganizationId(),
                await appNetworkClient.GetProjectDataObjectId("sage300/jc/1/jct_current_transact"), explorerFilters);
            return keys.Cast<IRefreshCacheKey>();
        }

        /// <summary>
        /// An iterator: nothing is read until the result is enumerated, and each enumeration runs
        /// the query again.
        /// </summary>
        private IEnumerable<JObject> GetSage300ObjectsFilteredByJob(string job = "")
        {
            var jobRequest = new SageDataReadParameters
            {
                TableName = "JCT_CURRENT__TRANSACTION",
                OrderByFields = PRIMARY_KEY_COLUMNS,
                WhereClause = string.IsNullOrEmpty(job) ? string.Empty : $"Job = '{job.Replace("'", "''")}'"
            };

            var objectsFromSage300 = _sageDataJob.ReadJObject(jobRequest);

            foreach (var obj in objectsFromSage300)
            {
                yield return obj.ConcatenatedKeyBuilder(PRIMARY_KEY_COLUMNS);
            }
        }
    }

    /// <summary>
    /// A cached transaction's natural key: its PRIMARY_KEY_COLUMNS joined by "__".
    /// </summary>
    public class JctKey : IRefreshCacheKey
    {
        public string __naturalKey { get; set; }
    }
}
