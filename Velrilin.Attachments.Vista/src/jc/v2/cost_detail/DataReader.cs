/*
 * Reads JCCD cost detail rows as JObjects, trimming trailing space from the listed string columns,
 * for two kinds of caller. The scheduled read takes its start month from the lookback config, then
 * from MthFilter, and otherwise throws. It then queries each configured company from that month
 * on. The refresh-cache read builds a parameterized WHERE clause from whichever input fields are
 * set. GetKeyIdsOfCachedRecordsAsync turns the same input into explorer filters. It resolves the
 * cost detail data object id over HTTP and fetches the KeyIDs of matching cached records.
 */
using Dapper;
using Velrilin.Attachments.Vista.CacheWriter;
using GnetLogger;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.ExtensionMethods;
using Velrilin.Attachments.Vista.jc.v2.shared.refresh_cache;
using Velrilin.Attachments.Vista.shared.refresh_cache;
using Newtonsoft.Json.Linq;
using Velrilin.Core.Client;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Dynamic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace Velrilin.Attachments.Vista.jc.v2.cost_detail
{
    public class DataReader : DataReaderBase, IRefreshCacheDataReader
    {
        /// <summary>
        /// Per-column trims applied by the query helper to both read paths; Phase uses a different
        /// trim helper than the other columns, and unlisted columns are left as returned.
        /// </summary>
        private static readonly Dictionary<string, Func<JProperty, JProperty>> PropertyOperations = new Dictionary<string, Func<JProperty, JProperty>>
        {
            { "Job", x => x.TrimTrailingWhiteSpace() },
            { "Phase", x => x.TrimTrailingSpaceOnly() },
            { "Source", x => x.TrimTrailingWhiteSpace() },
            { "GLTransAcct", x => x.TrimTrailingWhiteSpace() },
            { "GLOffsetAcct", x => x.TrimTrailingWhiteSpace() },
            { "PostedUM", x => x.TrimTrailingWhiteSpace() },
            { "UM", x => x.TrimTrailingWhiteSpace() },
            { "ACO", x => x.TrimTrailingWhiteSpace() },
            { "ACOItem", x=> x.TrimTrailingWhiteSpace() },
            { "Craft", x => x.TrimTrailingWhiteSpace() },
            { "Class", x=> x.TrimTrailingWhiteSpace() },
            { "Crew", x => x.TrimTrailingWhiteSpace() },
            { "EarnFactor", x=> x.TrimTrailingWhiteSpace() },
            { "APRef", x => x.TrimTrailingWhiteSpace() },
            { "PO", x => x.TrimTrailingWhiteSpace() },
            { "MO", x => x.TrimTrailingWhiteSpace() },
            { "Material", x=> x.TrimTrailingWhiteSpace() },
            { "INStdUM", x=> x.TrimTrailingWhiteSpace() },
            { "MSTicket", x => x.TrimTrailingWhiteSpace() },
            { "EMEquip", x=> x.TrimTrailingWhiteSpace() },
            { "EMRevCode", x=> x.TrimTrailingWhiteSpace() },
            { "TaxCode", x=> x.TrimTrailingWhiteSpace() },
        };
        /// <summary>
        /// Source of the lookback period and the MthFilter text used by the scheduled read.
        /// </summary>
        private readonly DataReaderConfig _config;
        private readonly ILogger _logger;

        /// <summary>
        /// This and the next two fields are used only by GetKeyIdsOfCachedRecordsAsync.
        /// </summary>
        private readonly Velrilin.Core.IAppNetworkExplorerClient _appNetworkExplorerClient;
        private readonly IHttpClientFactory _httpClientFactory;
        private readonly PriviNia.Core.IOrganizationContext _organizationContext;

        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger, DataReaderConfig config, Velrilin.Core.IAppNetworkExplorerClient appNetworkExplorerClient, IHttpClientFactory httpClientFactory, PriviNia.Core.IOrganizationContext organizationContext) :
            base(systemConfig, logger)
        {
            _config = config;
            _logger = logger;
            _appNetworkExplorerClient = appNetworkExplorerClient;
            _httpClientFactory = httpClientFactory;
            _organizationContext = organizationContext;
        }

        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            // The lookback period takes precedence, so MthFilter is ignored whenever a lookback
            // start is available.
            var lookbackStart = _config.GetLookbackStartPeriod();

            if (lookbackStart.HasValue)
            {
                return GetViewpointObjects(companyConfigSquashed, lookbackStart.Value);
            }

            if (!string.IsNullOrWhiteSpace(_config.MthFilter))
            {
                DateTime m;

                // Text that does not parse is logged and thrown rather than treated as no filter.
                if (!DateTime.TryParse(_config.MthFilter, out m))
                {
                    var exceptionMessage = "The given Mth filter is not a valid DateTime: " + _config.MthFilter;

                    _logger.Error(exceptionMessage);

                    throw new Exception(exceptionMessage);
                }

                return GetViewpointObjects(companyConfigSquashed, m);
            }

            // With neither filter set the read fails outright instead of scanning the whole table.
            var excMessage = "No valid filter was provided. Please provide either a Mth or LoopbackPeriod values. No records will be written.";

            _logger.Error(excMessage);

            throw new Exception(excMessage);
        }

        protected IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed, DateTime startPeriod)
        {
            using (var conn = GetOpenConnection())
            {
                foreach (var company in companyConfigSquashed.Companies)
                {
                    var jccds = conn.QueryForJObjectWithCustomFields("SELECT * FROM JCCD WITH (NOLOCK) WHERE JCCo = @Company AND Mth >= @Mth", new Dictionary<string, object> { { "@Mth", startPeriod }, { "@Company", company } }, propertyOperations: PropertyOperations);

                    foreach (var jccd in jccds)
                    {
                        yield return jccd;
                    }
                }
            }
        }

        /// <summary>
        /// Any input that is not the jc.v2 shared Input yields an empty sequence, since this is an
        /// iterator.
        /// </summary>
        public IEnumerable<JObject> GetObjects(IRefreshCacheInput input)
        {
            var dataObjectInput = input as Velrilin.Attachments.Vista.jc.v2.shared.refresh_cache.Input;

            if (dataObjectInput != null)
            {
                using (var conn = GetOpenConnection())
                {
                    var lstWhereClause = new List<string>();
                    var dctWhereClause = new Dictionary<string, object>();

                    if (dataObjectInput.JCCo.HasValue)
                    {
                        // A JCCo of zero or less is treated as absent, so no company filter is
                        // added.
                        if (dataObjectInput.JCCo.Value > 0)
                        {
                            lstWhereClause.Add("JCCo = @JCCo");
                            dctWhereClause.Add("@JCCo", dataObjectInput.JCCo.Value);
                        }
                    }

                    // Empty or null strings here and below add no condition.
                    if (!string.IsNullOrEmpty(dataObjectInput.Job))
                    {
                        lstWhereClause.Add("Job = @Job");
                        dctWhereClause.Add("@Job", dataObjectInput.Job);
                    }

                    if (!string.IsNullOrEmpty(dataObjectInput.Phase))
                    {
                        lstWhereClause.Add("Phase = @Phase");
                        dctWhereClause.Add("@Phase", dataObjectInput.Phase);
                    }

                    // StartDate and EndDate are passed as strings and compared with PostedDate as
                    // a half-open range, so a start of one day and an end of the next select only
                    // the first day's postings.
                    if(!string.IsNullOrEmpty(dataObjectInput.StartDate))
                    {
                        lstWhereClause.Add("PostedDate >= @StartDate");
                        dctWhereClause.Add("@StartDate", dataObjectInput.StartDate);
                    }

                    if (!string.IsNullOrEmpty(dataObjectInput.EndDate))
                    {
                        lstWhereClause.Add("PostedDate < @EndDate");
                        dctWhereClause.Add("@EndDate", dataObjectInput.EndDate);
                    }

                    if (dataObjectInput.CostType.HasValue)
                    {
                        if (dataObjectInput.CostType.Value > 0)
                        {
                            lstWhereClause.Add("CostType = @CostType");
                            dctWhereClause.Add("@CostType", dataObjectInput.CostType.Value);
                        }
                    }

                    // Without any conditions the whole table is read; for example, JCCo 5 plus a
                    // Job gives "WHERE JCCo = @JCCo AND Job = @Job".
                    var query = lstWhereClause.Count == 0 ? "SELECT * FROM JCCD WITH (NOLOCK)" : "SELECT * FROM JCCD WITH (NOLOCK) WHERE " + string.Join(" AND ", lstWhereClause);

                    // The same PropertyOperations trims are applied here as in the scheduled read.
                    var jccds = conn.QueryForJObjectWithCustomFields(query, dctWhereClause, null, null, PropertyOperations, null, 1200);

                    foreach (var jccd in jccds)
                    {
                        yield return jccd;
                    }
                }
            }
        }

        /// <summary>
        /// Builds cache-side filters that mirror GetObjects so the ids can be compared with the
        /// rows just read. Unlike GetObjects, JCCo and CostType are added whenever present,
        /// including zero or negative values. The date range is the same half-open one on
        /// PostedDate.
        /// </summary>
        public async Task<IEnumerable<int>> GetKeyIdsOfCachedRecordsAsync<T>(T input) where T : IRefreshCacheInput
        {
            var explorerFilters = new List<ExplorerFilter>();
            // Other input types skip the lookup and return null rather than an empty list, so
            // callers must check for null.
            var cgcsInput = input as Velrilin.Attachments.Vista.jc.v2.shared.refresh_cache.Input;

            if (cgcsInput != null)
            {
                if (cgcsInput.JCCo.HasValue)
                {
                    explorerFilters.Add(new ExplorerFilter { PropertyName = "JCCo", Operator = "Equal", Value = cgcsInput.JCCo });
                }

                if (!string.IsNullOrEmpty(cgcsInput.Job))
                {
                    explorerFilters.Add(new ExplorerFilter { PropertyName = "Job", Operator = "Equal", Value = cgcsInput.Job });
                }

                if (!string.IsNullOrEmpty(cgcsInput.Phase))
                {
                    explorerFilters.Add(new ExplorerFilter { PropertyName = "Phase", Operator = "Equal", Value = cgcsInput.Phase });
                }

                if (cgcsInput.CostType.HasValue)
                {
                    explorerFilters.Add(new ExplorerFilter { PropertyName = "CostType", Operator = "Equal", Value = cgcsInput.CostType });
                }

                if (!string.IsNullOrEmpty(cgcsInput.StartDate))
                {
                    explorerFilters.Add(new ExplorerFilter { PropertyName = "PostedDate", Operator = "GreaterThanOrEqual", Value = cgcsInput.StartDate });
                }

                if (!string.IsNullOrEmpty(cgcsInput.EndDate))
                {
                    explorerFilters.Add(new ExplorerFilter { PropertyName = "PostedDate", Operator = "LessThan", Value = cgcsInput.EndDate });
                }

                // Resolves the data object id from the same path the refresh handler uses as its
                // cache endpoint, through the "AppNetwork" named client.
                var dataObjectId = await _httpClientFactory.CreateClient("AppNetwork").GetProjectDataObjectId("vista/jc/2/cost_detail");

                // The filters are scoped to the current organization's cache for that data object.
                return await _appNetworkExplorerClient.GetKeyIDsFromCacheRecords(_organizationContext.GetOrganizationId(), dataObjectId, explorerFilters);
            }

            return null;
        }
    }
}
