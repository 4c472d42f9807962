/*
 * Reads JCCH original estimate rows from the Viewpoint database as JSON objects and trims trailing
 * whitespace from Job, Phase and UM. Every read path builds a WHERE clause with named parameters
 * and hands it to the private Query method: configured companies, KeyID, job phase or refresh
 * input. Query streams rows lazily and holds its connection until enumeration ends. For a cache
 * refresh, GetObjects reads the database side, and GetKeyIdsOfCachedRecordsAsync asks the
 * AppNetwork explorer for KeyIDs already cached under the same JCCo and Job filters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using GnetLogger;
using Newtonsoft.Json.Linq;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.ExtensionMethods;
using Velrilin.Attachments.Vista.jc.v2.job_phases;
using Velrilin.Attachments.Vista.jc.v2.original_estimates.refresh_cache;
using Velrilin.Attachments.Vista.shared.refresh_cache;
using Velrilin.Core;
using Velrilin.Core.Client;

namespace Velrilin.Attachments.Vista.jc.v2.original_estimates
{
    /// <summary>
    /// Reads the original estimates of job phase cost types (JCCH) for "vista/jc/2/original_estimates".
    /// </summary>
    public class DataReader : DataReaderBase, IRefreshCacheDataReader
    {
        /// <summary>
        /// All three are optional constructor arguments and may be null. Only
        /// GetKeyIdsOfCachedRecordsAsync uses them.
        /// </summary>
        private readonly IHttpClientFactory _httpClientFactory;
        private readonly IAppNetworkExplorerClient _appNetworkExplorerClient;
        private readonly IOrganizationContext _organizationContext;

        /// <summary>
        /// Passed to every query as propertyOperations, keyed by column name. Only Job, Phase and
        /// UM lose trailing whitespace; every other column comes back as stored.
        /// </summary>
        private static readonly Dictionary<string, Func<JProperty, JProperty>> TrimmedProperties = new Dictionary<string, Func<JProperty, JProperty>>
        {
            { "Job", JPropertyExtensions.TrimTrailingWhiteSpace },
            { "Phase", JPropertyExtensions.TrimTrailingWhiteSpace },
            { "UM", JPropertyExtensions.TrimTrailingWhiteSpace },
        };

        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger, CacheWriterObjectConfig config = null, IHttpClientFactory httpClientFactory = null,
            IAppNetworkExplorerClient appNetworkExplorerClient = null, IOrganizationContext organizationContext = null)
            : base(systemConfig, logger)
        {
            _httpClientFactory = httpClientFactory;
            _appNetworkExplorerClient = appNetworkExplorerClient;
            _organizationContext = organizationContext;
        }

        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            // Runs one query per configured company, so rows arrive grouped by company in
            // configuration order, then by the ORDER BY keys inside each group.
            foreach (var company in companyConfigSquashed.Companies)
            {
                foreach (var originalEstimate in Query("JCCo = @JCCo", new Dictionary<string, object> { { "@JCCo", company } }))
                    yield return originalEstimate;
            }
        }

        /// <summary>
        /// Returns a sequence, so a KeyID with no row yields an empty sequence rather than null.
        /// </summary>
        public IEnumerable<JObject> GetOriginalEstimateByKeyId(long keyId) =>
            Query("KeyID = @KeyID", new Dictionary<string, object> { { "@KeyID", keyId } });

        /// <summary>
        /// The original estimates of every cost type of one job phase.
        /// </summary>
        public IEnumerable<JObject> GetOriginalEstimatesForJobPhase(JobPhaseKey jobPhaseKey) =>
            Query("JCCo = @JCCo AND Job = @Job AND PhaseGroup = @PhaseGroup AND Phase = @Phase", new Dictionary<string, object>
            {
                { "@JCCo", jobPhaseKey.JCCo },
                { "@Job", jobPhaseKey.Job },
                { "@PhaseGroup", jobPhaseKey.PhaseGroup },
                { "@Phase", jobPhaseKey.Phase }
            });

        /// <summary>
        /// A refresh reads one company (JCCo), or every configured company when none is given,
        /// narrowed to one job when Job is given.
        /// </summary>
        public IEnumerable<JObject> GetObjects(IRefreshCacheInput input)
        {
            // Any other input type yields no rows instead of throwing.
            if (!(input is RefreshCacheOriginalEstimatesInput refreshInput))
                yield break;
            // JCCo -1 means every default company; for example, -1 with two default companies runs
            // two queries, while JCCo 5 reads only company 5.
            var companies = refreshInput.JCCo == -1 ? SystemConfig.CompanyGroupConfigs.DefaultCompanies : new[] { refreshInput.JCCo };
            foreach (var company in companies)
            {
                var parameters = new Dictionary<string, object> { { "@JCCo", company } };
                // The dictionary and clause are rebuilt per company, so @Job is added once per
                // query. For example, JCCo 5 with Job "1001" gives "JCCo = @JCCo AND Job = @Job",
                // and a null or empty Job reads the whole company.
                var where = "JCCo = @JCCo";
                if (!string.IsNullOrEmpty(refreshInput.Job))
                {
                    where += " AND Job = @Job";
                    parameters.Add("@Job", refreshInput.Job);
                }
                foreach (var originalEstimate in Query(where, parameters))
                    yield return originalEstimate;
            }
        }

        public async Task<IEnumerable<int>> GetKeyIdsOfCachedRecordsAsync<T>(T input) where T : IRefreshCacheInput
        {
            // This check runs before the input type check, so a missing factory throws even for
            // inputs that would otherwise return an empty result.
            if (_httpClientFactory == null)
                throw new ApplicationException("Can't create AppNetwork client");
            if (!(input is RefreshCacheOriginalEstimatesInput refreshInput))
                return Enumerable.Empty<int>();
            var client = _httpClientFactory.CreateClient("AppNetwork");
            var explorerFilters = new List<ExplorerFilter>();
            // The filters mirror GetObjects: JCCo -1 adds no company filter and so covers every
            // cached company, and an empty Job adds no job filter.
            if (refreshInput.JCCo != -1)
                explorerFilters.Add(new ExplorerFilter { PropertyName = "JCCo", Operator = "Equal", Value = refreshInput.JCCo });
            if (!string.IsNullOrEmpty(refreshInput.Job))
                explorerFilters.Add(new ExplorerFilter { PropertyName = "Job", Operator = "Equal", Value = refreshInput.Job });
            // First resolves the data object id registered for vista/jc/2/original_estimates, then
            // asks for the KeyIDs of cached records in the current organization that match the
            // filters.
            return await _appNetworkExplorerClient.GetKeyIDsFromCacheRecords(_organizationContext.GetOrganizationId(), await client.GetProjectDataObjectId("vista/jc/2/original_estimates"), explorerFilters);
        }

        private IEnumerable<JObject> Query(string where, Dictionary<string, object> parameters)
        {
            // Because this method is an iterator, the connection opens only when enumeration
            // starts. It is disposed when enumeration finishes or the caller stops early.
            using (var conn = GetOpenConnection())
            {
                // Only the WHERE text is interpolated; every caller shown passes a fixed clause,
                // and values travel as parameters. The ORDER BY keeps rows in job, phase and cost
                // type order.
                foreach (var row in conn.QueryForJObjectWithCustomFields($@"
                    SELECT *
                    FROM JCCH WITH (NOLOCK)
                    WHERE {where}
                    ORDER BY JCCo, Job, PhaseGroup, Phase, CostType", parameters, propertyOperations: TrimmedProperties))
                {
                    yield return row;
                }
            }
        }
    }
}
