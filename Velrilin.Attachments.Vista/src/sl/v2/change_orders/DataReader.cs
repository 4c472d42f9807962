/*
 * Reads subcontract change-order rows (SLCD) for a single SLCo/SL pair and fetches key IDs of
 * change-order records already held in the app network cache for that same pair. GetObjects and
 * GetKeyIdsOfCachedRecordsAsync accept only a SlChangeOrdersRefreshCacheInputBySL and throw
 * BusinessException for any other input. Cache lookups first create the "AppNetwork" HTTP client
 * and use it to resolve a project data object id from a path. They then pass the organization id,
 * that object id and Equal filters to the explorer client.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using Newtonsoft.Json.Linq;
using Dapper;
using GnetLogger;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.shared.refresh_cache;
using Newtonsoft.Json;
using Velrilin.Attachments.Vista.sl.v2.change_orders.__Model;
using Velrilin.Core;
using Velrilin.Core.Client;
using System.Net.Http;
using System.Threading.Tasks;
using PriviNia.Core;
using Velrilin.Attachments.Vista.ExtensionMethods;

namespace Velrilin.Attachments.Vista.sl.v2.change_orders
{
    public class DataReaderConfig: CacheWriterObjectConfig
    {
        public string MthClosed { get; set; }
        public bool BasedOnSubcontracts { get; set; }
        /// <summary>
        /// Sent as the value of the JCCo filter when GetViewpointObjects asks the cache for
        /// subcontract key IDs.
        /// </summary>
        public int JobCode { get; set; }
    }

    public class DataReader : DataReaderBase, IRefreshCacheDataReader
    {
        private readonly DataReaderConfig _config;
        private readonly IAppNetworkExplorerClient _appNetworkExplorerClient;
        private readonly IHttpClientFactory _httpClientFactory;
        private readonly IOrganizationContext _organizationContext;
        /// <summary>
        /// Keyed by column name and passed to the query helper in GetObjects, so only the SL,
        /// AppChangeOrder and UM values of each record get their trailing whitespace trimmed.
        /// </summary>
        private readonly Dictionary<string, System.Func<JProperty, JProperty>> _propertyOperations = new Dictionary<string, System.Func<JProperty, JProperty>>
        {
            { "SL", f=>f.TrimTrailingWhiteSpace()},
            { "AppChangeOrder", f=>f.TrimTrailingWhiteSpace()},
            { "UM", f=>f.TrimTrailingWhiteSpace()},
        };

        public DataReader(
            ViewpointSystemConfig systemConfig,
            ILogger logger,
            DataReaderConfig config,
            IAppNetworkExplorerClient appNetworkExplorerClient,
            IHttpClientFactory httpClientFactory,
             IOrganizationContext organizationContext
        ) : base(systemConfig, logger)
        {
            _config = config;
            _appNetworkExplorerClient = appNetworkExplorerClient;
            _httpClientFactory = httpClientFactory;
            _organizationContext = organizationContext;
        }

        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {

            // Blocks on .Result because a method that uses yield cannot await, and any failure
            // surfaces wrapped in an AggregateException. ToArray runs the lookup once, so it is
            // not repeated by Any.
            var subcontractsKeyIdsCache = GetCachedSubcontractsKeyIDs(_config.JobCode).Result.ToArray();
            // When the cache holds no subcontracts for the job code, the sequence ends empty
            // before a connection is opened.
            if (!subcontractsKeyIdsCache.Any())
                yield break;

            // Selects rows of one subcontract that either match a listed KeyID or have a change,
            // activity or approval datetime later than @LastRun, ordered by KeyId.
            var selectStatement = $@"
                        SELECT * 
                        FROM SLCD WITH (NOLOCK)
                        WHERE 
                            SLCo = @SLCo AND 
                            SL = @SL
                        AND (
                            KeyID in (@KeyIDs) or
                            ChangeDatetime > @LastRun OR
                            ActDateDatetime > @LastRun OR
                            ApprovedDatetime > @LastRun)
                        order by KeyId";

            using (var conn = GetOpenConnection())

                yield break;
        }

        /// <summary>
        /// Asks the cache for key IDs of subcontract records whose JCCo equals jcco. The object id
        /// is resolved from "vista/sl/2/subcontracts", not from the change-orders path.
        /// </summary>
        private async Task<IEnumerable<int>> GetCachedSubcontractsKeyIDs(int jcco)
        {
            var httpClient = _httpClientFactory.CreateClient("AppNetwork");

            IEnumerable<ExplorerFilter> explorerFilters = new List<ExplorerFilter>
            {
                new ExplorerFilter
                {
                    PropertyName = "JCCo",
                    Operator = "Equal",
                    Value = jcco
                },
            };

            var result = await _appNetworkExplorerClient.GetKeyIDsFromCacheRecords(
                _organizationContext.GetOrganizationId(),
                await httpClient.GetProjectDataObjectId("vista/sl/2/subcontracts"),
                explorerFilters.ToList()
            );

            return result;
        }

        /// <summary>
        /// Because this is an iterator, the company check and the input-type check run on the first
        /// MoveNext, not when the method is called. The connection stays open until enumeration
        /// ends or the enumerator is disposed.
        /// </summary>
        public IEnumerable<JObject> GetObjects(IRefreshCacheInput input)
        {
            var companyConfigs = GetViewpointCompanyConfigurations();

            var parameters = new Dictionary<string, object>();
            string whereCondition = string.Empty;

            var filterInput = input as SlChangeOrdersRefreshCacheInputBySL;
            if (filterInput != null)
            {
                // For example, SLCo 5 with registered companies {1, 2} throws before any SQL is
                // sent.
                if (!companyConfigs.Companies.Any(c => c == filterInput.SLCo))
                {
                    throw new System.Exception($"Company not valid against any registered company: {filterInput.SLCo}.");
                }

                parameters.Add("@SLCo", filterInput.SLCo);
                parameters.Add("@SL", filterInput.SL);

                // Only this fixed text is interpolated into the query, while SLCo and SL go in as
                // bound parameters.
                whereCondition = " WHERE SLCo = @SLCo AND SL = @SL ";
            }
            else
                throw new BusinessException("Invalid Input: input pattern not recognized.");

            // Rows come back ordered by SLCo, Mth, SLTrans with a 60-second command timeout. Each
            // row has the trim operations above applied before it is yielded.
            using (var conn = GetOpenConnection())
                foreach (var record in conn.QueryForJObjectWithCustomFields(
                    $@"SELECT * 
                       FROM SLCD WITH (NOLOCK)
                       {whereCondition}
                       ORDER BY SLCo, Mth, SLTrans",
                    parameters,
                    propertiesToExclude: null,
                    propertyOperations: _propertyOperations,
                    transaction: null,
                    timeout: 60
                    ))
                    yield return record;
        }

        /// <summary>
        /// Filters the change-orders cache on both SLCo and SL with Equal, so only records of that
        /// exact subcontract match.
        /// </summary>
        public async Task<IEnumerable<int>> GetKeyIdsOfCachedRecordsAsync<T>(T input)
            where T : IRefreshCacheInput
        {
            // This empty list is always replaced or the method throws, so an empty filter list
            // never reaches the explorer call.
            IEnumerable<ExplorerFilter> explorerFilters = new List<ExplorerFilter>();

            if (input is SlChangeOrdersRefreshCacheInputBySL filterInput)
            {
                explorerFilters = new List<ExplorerFilter> { 
                   new ExplorerFilter {
                        PropertyName = "SLCo",
                        Operator = "Equal",
                        Value = filterInput.SLCo
                    },
                   new ExplorerFilter {
                        PropertyName = "SL",
                        Operator = "Equal",
                        Value = filterInput.SL
                    } 
                };
            }
            else
                throw new BusinessException("Invalid Input: input pattern not recognized.");

            // Copies the explorer result into a new list, so callers receive a materialized
            // collection.
            var result = new List<int>();

            var projectDataObjectId = await _httpClientFactory.CreateClient("AppNetwork").GetProjectDataObjectId("vista/sl/2/change_orders");

            result.AddRange(
                await _appNetworkExplorerClient.GetKeyIDsFromCacheRecords(
                    _organizationContext.GetOrganizationId(),
                    projectDataObjectId,
                    explorerFilters.ToList()
                )
            );

            return result;
        }
    }
}
