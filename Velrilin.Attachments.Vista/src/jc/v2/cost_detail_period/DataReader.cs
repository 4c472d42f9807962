/*
 * Reads JCCP rows from the Viewpoint database as JObjects in two ways, with Job and Phase passed
 * through TrimTrailingWhiteSpace. In the sync path, GetViewpointObjects picks a start month from
 * the lookback period or from the Mth filter, and QueryJCCP streams each configured company's rows
 * from that month on. In the refresh-cache path, an Input's JCCo, Job, Phase and CostType narrow
 * the same table. GetObjects turns those fields into a SQL where clause, and
 * GetKeyIdsOfCachedRecordsAsync turns the same fields into explorer filters that fetch the key IDs
 * already cached for this data object.
 */
using GnetLogger;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.ExtensionMethods;
using Velrilin.Attachments.Vista.jc.v2.shared.refresh_cache;
using Velrilin.Attachments.Vista.shared.refresh_cache;
using Dapper;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using Velrilin.Attachments.Vista.shared.data_reader;
using Velrilin.Core;
using Velrilin.Core.Client;
using System.Net.Http;
using System.Threading.Tasks;
using PriviNia.Core;

namespace Velrilin.Attachments.Vista.jc.v2.cost_detail_period
{
    public class DataReader : DataReaderBase, IRefreshCacheDataReader
    {
        private readonly DataReaderConfig _config;
        private readonly ILogger _logger;
        private readonly IAppNetworkExplorerClient _appNetworkExplorerClient;
        private readonly IHttpClientFactory _httpClientFactory;
        private readonly IOrganizationContext _organizationContext;

        /// <summary>
        /// The logger goes to the base class and is also kept in _logger. The explorer client, HTTP
        /// factory and organization context are used only by GetKeyIdsOfCachedRecordsAsync.
        /// </summary>
        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger, DataReaderConfig config, IAppNetworkExplorerClient appNetworkExplorerClient,  IHttpClientFactory httpClientFactory,
        IOrganizationContext organizationContext) : base(systemConfig, logger)
        {
            _config = config;
            _logger = logger;            
            _appNetworkExplorerClient = appNetworkExplorerClient;
            _httpClientFactory = httpClientFactory;
            _organizationContext = organizationContext;
        }

        /// <summary>
        /// The lookback start period wins whenever it is set; MthFilter is read only when it is
        /// null. A blank MthFilter and one that DateTime.TryParse rejects are both logged and then
        /// thrown, so a sync never runs without a month bound.
        /// </summary>
        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            string errorMessage;

            var startDate = _config.GetLookbackStartPeriod();
            if (startDate != null) return QueryJCCP(companyConfigSquashed, startDate);

            if (string.IsNullOrWhiteSpace(_config.MthFilter))
            {
                errorMessage = "No Mth or Lookback Period filter provided in the service configuration. No records will be written.";
                _logger.Error(errorMessage);
                throw new Exception(errorMessage);
            }

            if (DateTime.TryParse(_config.MthFilter, out var mthDateTime))
            {
                return QueryJCCP(companyConfigSquashed, mthDateTime);
            }

            errorMessage = "The given Mth filter is not a valid DateTime: " + _config.MthFilter;
            _logger.Error(errorMessage);
            throw new Exception(errorMessage);
        }

        private IEnumerable<JObject> QueryJCCP(CompanyConfigSquashed companyConfigSquashed, DateTime? startDate)
        {
            // Because this is an iterator, the connection opens only when enumeration starts and
            // is disposed when it ends or the enumerator is disposed. One connection serves the
            // queries for all companies.
            using (var conn = GetOpenConnection())
            {
                // Mth is bound as a yyyy-MM-dd string, so only the date part of startDate reaches
                // SQL and its time of day is dropped.
                string mthSinceIsoString = startDate?.ToString("yyyy-MM-dd");

                foreach (var company in companyConfigSquashed.Companies)
                {
                    // One query runs per company, and its rows are yielded as they are read rather
                    // than collected first.
                    foreach (var item in conn.QueryForJObjectWithCustomFields("SELECT * FROM JCCP WITH (NOLOCK) WHERE JCCo = @Company AND Mth >= @Mth",
                                 new Dictionary<string, object>
                                 {
                                    { "@Mth", mthSinceIsoString },
                                    { "@Company", company },
                                 }, null, null, new Dictionary<string, Func<JProperty, JProperty>>
                                 {
                                     {"Job", x => x.TrimTrailingWhiteSpace()},
                                     {"Phase", x => x.TrimTrailingWhiteSpace()},
                                 }))
                    {
                        yield return item;
                    }
                }
            }
        }

        public IEnumerable<JObject> GetObjects(IRefreshCacheInput input)
        {
            // An input of any other type yields nothing, because the iterator simply ends.
            if(input is Input cachedInput)
            {
                using (var conn = GetOpenConnection())
                {
                    var sqlFilter = BuildSQLFilter(cachedInput);

                    var whereClause = sqlFilter.wherClause;
                    var parameters = sqlFilter.parameters;

                    var tableName = "SELECT * FROM JCCP WITH (NOLOCK) ";

                    // With no filters the where clause is empty and the query returns the whole
                    // table.
                    var sqlQuery = tableName + whereClause;

                    foreach (var item in conn.QueryForJObjectWithCustomFields(sqlQuery, parameters, null, null, new Dictionary<string, Func<JProperty, JProperty>>
                                 {
                                     {"Job", x => x.TrimTrailingWhiteSpace()},
                                     {"Phase", x => x.TrimTrailingWhiteSpace()},
                                 }
             ))
                    {
                        yield return item;
                    }

                }
            }
        }

        private (string wherClause, Dictionary<string, object> parameters ) BuildSQLFilter(Input input)
        {
            var parameters = new Dictionary<string, object>();

            List<string> filters = new List<string>();

            if (input.JCCo != null)
            {
                filters.Add("JCCo = @Jcco");
                parameters.Add("@Jcco", input.JCCo);
            }

            if (!string.IsNullOrEmpty(input.Job))
            {
                filters.Add("Job = @Job");
                parameters.Add("@Job", input.Job);
            }

            if (!string.IsNullOrEmpty(input.Phase))
            {
                filters.Add("Phase = @Phase");
                parameters.Add("@Phase", input.Phase);
            }

            if (input.CostType != null)
            {
                filters.Add("CostType = @CostType");
                parameters.Add("@CostType", input.CostType);
            }


            string whereClause = string.Empty;
            whereClause = filters.Any() ? " where " + string.Join(" and ", filters) + " " : string.Empty;

            return (whereClause, parameters);
        }

        /// <summary>
        /// Builds the same four equality conditions as BuildSQLFilter, so the cached set it asks
        /// about matches the rows GetObjects reads. An input of another type returns null, not an
        /// empty list.
        /// </summary>
        public async Task<IEnumerable<int>> GetKeyIdsOfCachedRecordsAsync<T>(T input) where T : IRefreshCacheInput
        {
            List<ExplorerFilter> explorerFilters = new List<ExplorerFilter>();
            if (input is Input cachedInput)
            {
                if (cachedInput.JCCo != null)
                {
                    explorerFilters.Add(new ExplorerFilter { PropertyName = "JCCo", Operator = "Equal", Value = cachedInput.JCCo });
                }

                if (!string.IsNullOrEmpty(cachedInput.Job))
                {
                    explorerFilters.Add(new ExplorerFilter { PropertyName = "Job", Operator = "Equal", Value = cachedInput.Job });
                }

                if (!string.IsNullOrEmpty(cachedInput.Phase))
                {
                    explorerFilters.Add(new ExplorerFilter { PropertyName = "Phase", Operator = "Equal", Value = cachedInput.Phase });
                }

                if (cachedInput.CostType != null)
                {
                    explorerFilters.Add(new ExplorerFilter { PropertyName = "CostType", Operator = "Equal", Value = cachedInput.CostType });
                }

                // The data object ID is found by path through the named AppNetwork client, and the
                // key IDs are looked up for the current organization.
                var httpClient = _httpClientFactory.CreateClient("AppNetwork");


                var dataObjectId = await httpClient.GetProjectDataObjectId("vista/jc/2/cost_detail_period");

                return await _appNetworkExplorerClient.GetKeyIDsFromCacheRecords(_organizationContext.GetOrganizationId(), dataObjectId, explorerFilters);
            }
            return null;
        }

    }
}
