/*
 * Reads job-cost change orders from three tables (JCOH headers, JCOI line items, JCOD phase
 * details) and returns each header as a JSON object with its items, and their details, nested
 * inside. GetChangeOrderObjects does the work for one company, optionally narrowed by Job and ACO.
 * GetViewpointObjects and GetObjects feed it companies taken from configuration or from a
 * refresh-cache request. GetKeyIdsOfCachedRecordsAsync finds the matching cache record IDs through
 * AppNetwork, turning JCCo, Job and ACO into explorer filters. The readers are lazy iterators, so
 * the queries run only when a caller enumerates.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using PriviNia.Core;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.ExtensionMethods;
using Velrilin.Attachments.Vista.shared.refresh_cache;
using Velrilin.Core;
using Velrilin.Core.Client;
using GnetLogger;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.jc.v2.change_orders.refresh_cache;

namespace Velrilin.Attachments.Vista.jc.v2.change_orders
{
    /// <summary>
    /// Implements both the base reader's per-company hook and the refresh-cache reader interface.
    /// The three HTTP-side fields are used only by the key-ID lookup.
    /// </summary>
    public class DataReader : DataReaderBase, IRefreshCacheDataReader
    {
        private readonly IHttpClientFactory _httpClientFactory;
        private readonly IAppNetworkExplorerClient _appNetworkExplorerClient;
        private readonly IOrganizationContext _organizationContext;

        /// <summary>
        /// Each table has two query forms: one filtered by JCCo alone, and one whose {0} slot takes
        /// an extra AND clause. That slot only ever receives the fixed clause strings built in
        /// GetChangeOrderObjects, and the Job and ACO values travel as parameters.
        /// </summary>
        private static readonly string JCOH_WhereJCCoSql = @"
                            SELECT * 
                            FROM JCOH WITH (NOLOCK) 
                            WHERE JCCo = @JCCo
                            ORDER BY JCCo, Job, ACO";
        private static readonly string JCOH_WhereNaturalKeySql = @"
                            SELECT * 
                            FROM JCOH WITH (NOLOCK) 
                            WHERE JCCo = @JCCo
                            {0}
                            ORDER BY JCCo, Job, ACO";

        /// <summary>
        /// Line items add ACOItem to the sort; it is the extra key the phase-detail join matches
        /// on.
        /// </summary>
        private static readonly string JCOI_WhereJCCoSql = @"
                            SELECT * 
                            FROM JCOI WITH (NOLOCK) 
                            WHERE JCCo = @JCCo
                            ORDER BY JCCo, Job, ACO, ACOItem";
        private static readonly string JCOI_WhereNaturalKeySql = @"
                            SELECT * 
                            FROM JCOI WITH (NOLOCK) 
                            WHERE JCCo = @JCCo
                            {0}
                            ORDER BY JCCo, Job, ACO, ACOItem";

        private static readonly string JCOD_WhereJCCoSql = @"
                            SELECT * 
                            FROM JCOD WITH (NOLOCK) 
                            WHERE JCCo = @JCCo
                            ORDER BY JCCo, Job, ACO, ACOItem, PhaseGroup, Phase, CostType";
        private static readonly string JCOD_WhereNaturalKeySql = @"
                            SELECT * 
                            FROM JCOD WITH (NOLOCK) 
                            WHERE JCCo = @JCCo
                            {0}
                            ORDER BY JCCo, Job, ACO, ACOItem, PhaseGroup, Phase, CostType";

        /// <summary>
        /// The three HTTP-side dependencies default to null. A reader built with only the first
        /// three arguments can still read from the database, but it cannot look up cached key IDs.
        /// </summary>
        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger, CacheWriterObjectConfig config,
            IHttpClientFactory httpClientFactory = null, IAppNetworkExplorerClient appNetworkExplorerClient = null, 
            IOrganizationContext organizationContext = null) 
            : base(systemConfig, logger)
        {
            _httpClientFactory = httpClientFactory;
            _appNetworkExplorerClient = appNetworkExplorerClient;
            _organizationContext = organizationContext;
        }


        /// <summary>
        /// Chains the per-company readers one after another. For example, companies [1, 5] give all
        /// of company 1's change orders, then all of company 5's. Each company opens and disposes
        /// its own connection as its results are enumerated.
        /// </summary>
        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            foreach (int company in companyConfigSquashed.Companies)
            {
                foreach (var jcci in GetChangeOrderObjects(company))
                {
                    yield return jcci;
                }
            }
        }

        public IEnumerable<JObject> GetChangeOrderObjects(int company, ChangeOrderNaturalKey key = null)
        {
            // Because this is an iterator, the connection opens on the first MoveNext. It stays
            // open until the caller finishes enumerating or disposes the enumerator.
            using (var conn = GetOpenConnection())
            {
                var parameters = new Dictionary<string, object>
                {
                    {"@JCCo", company}
                };

                string jcohSql = "";
                string jcoiSql = "";
                string jcodSql = "";
                // Picks the narrowest clause the key supports: Job and ACO together, ACO alone,
                // Job alone, or nothing extra. A key with both fields empty formats the slot with
                // an empty string, which selects the same rows as a null key. Each branch adds
                // exactly the parameters its clause names.
                if (key != null)
                {
                    if (!string.IsNullOrEmpty(key.ACO) && !string.IsNullOrEmpty(key.Job))
                    {
                        parameters.Add("@ACO", key.ACO);
                        parameters.Add("@Job", key.Job);
                        jcohSql = string.Format(JCOH_WhereNaturalKeySql, "AND ACO = @ACO AND Job = @Job");
                        jcoiSql = string.Format(JCOI_WhereNaturalKeySql, "AND ACO = @ACO AND Job = @Job");
                        jcodSql = string.Format(JCOD_WhereNaturalKeySql, "AND ACO = @ACO AND Job = @Job");
                    }
                    else if (!string.IsNullOrEmpty(key.ACO))
                    {
                        parameters.Add("@ACO", key.ACO);
                        jcohSql = string.Format(JCOH_WhereNaturalKeySql, "AND ACO = @ACO");
                        jcoiSql = string.Format(JCOI_WhereNaturalKeySql, "AND ACO = @ACO");
                        jcodSql = string.Format(JCOD_WhereNaturalKeySql, "AND ACO = @ACO");
                    }
                    else if (!string.IsNullOrEmpty(key.Job))
                    {
                        parameters.Add("@Job", key.Job);
                        jcohSql = string.Format(JCOH_WhereNaturalKeySql, "AND Job = @Job");
                        jcoiSql = string.Format(JCOI_WhereNaturalKeySql, "AND Job = @Job");
                        jcodSql = string.Format(JCOD_WhereNaturalKeySql, "AND Job = @Job");
                    }
                    else
                    {
                        jcohSql = string.Format(JCOH_WhereNaturalKeySql, "");
                        jcoiSql = string.Format(JCOI_WhereNaturalKeySql, "");
                        jcodSql = string.Format(JCOD_WhereNaturalKeySql, "");
                    }
                }

                // A null key never enters the branch above, so these strings are still empty here
                // and the JCCo-only queries are used instead.
                var jcohSqlCmd = key == null ? JCOH_WhereJCCoSql : jcohSql;
                var jcoiSqlCmd = key == null ? JCOI_WhereJCCoSql : jcoiSql;
                var jcodSqlCmd = key == null ? JCOD_WhereJCCoSql : jcodSql;

                // Listed string columns lose trailing spaces, for example 'J100  ' becomes 'J100',
                // and null values pass through unchanged. The join predicates compare keys with
                // JToken.DeepEquals, so a key column must be trimmed the same way in parent and
                // child queries, or rows would stop matching.
                var jcohs = conn.QueryForJObjectWithCustomFields(jcohSqlCmd, parameters, propertyOperations: new Dictionary<string, System.Func<JProperty, JProperty>>()
                    {
                        {"Job", p => p.Value<string>() == null ? p : new JProperty(p.Name, p.Value<string>().TrimEnd(' '))},
                        {"ACO", p => p.Value<string>() == null ? p : new JProperty(p.Name, p.Value<string>().TrimEnd(' '))},
                        {"Contract", p => p.Value<string>() == null ? p : new JProperty(p.Name, p.Value<string>().TrimEnd(' '))},
                        {"BillGroup", p => p.Value<string>() == null ? p : new JProperty(p.Name, p.Value<string>().TrimEnd(' '))},
                    }
                );

                // Line items are matched to headers on JCCo, Job and ACO and placed under
                // LineItems. Those three columns are listed for removal because the header already
                // carries them.
                var jcocs = new DataReaderBase.ChildForJoin
                {
                    ParentPropertyNameToCreate = "LineItems",
                    Match = (p, c) =>
                        JToken.DeepEquals(p["JCCo"], c["JCCo"]) && JToken.DeepEquals(p["Job"], c["Job"])
                        && JToken.DeepEquals(p["ACO"], c["ACO"]),
                    Child = conn.QueryForJObjectWithCustomFields(
                        jcoiSqlCmd,
                        parameters,
                        propertyOperations: new Dictionary<string, System.Func<JProperty, JProperty>>()
                        {
                            { "Job", p => p.Value<string>() == null ? p : new JProperty(p.Name, p.Value<string>().TrimEnd(' ')) },
                            { "ACO", p => p.Value<string>() == null ? p : new JProperty(p.Name, p.Value<string>().TrimEnd(' ')) },
                            { "ACOItem", p => p.Value<string>() == null ? p : new JProperty(p.Name, p.Value<string>().TrimEnd(' ')) },
                            { "Contract", p => p.Value<string>() == null ? p : new JProperty(p.Name, p.Value<string>().TrimEnd(' ')) },
                            { "Item", p => p.Value<string>() == null ? p : new JProperty(p.Name, p.Value<string>().TrimEnd(' ')) },
                            { "BillGroup", p => p.Value<string>() == null ? p : new JProperty(p.Name, p.Value<string>().TrimEnd(' '))},
                        }
                    ),
                    ChildPropertiesToRemove = new List<string>() {"JCCo", "Job", "ACO"}

                };

                // Phase details match line items on the same three keys plus ACOItem and go under
                // PhaseDetail.
                var jcodcs = new DataReaderBase.ChildForJoin
                {
                    ParentPropertyNameToCreate = "PhaseDetail",
                    Match = (p, c) => 
                        JToken.DeepEquals(p["JCCo"], c["JCCo"]) && JToken.DeepEquals(p["Job"], c["Job"])
                        && JToken.DeepEquals(p["ACO"], c["ACO"]) && JToken.DeepEquals(p["ACOItem"], c["ACOItem"]),
                    Child = conn.QueryForJObjectWithCustomFields(jcodSqlCmd, parameters,
                        propertyOperations: new Dictionary<string, System.Func<JProperty, JProperty>>()
                        {
                            { "Job", p => p.Value<string>() == null ? p : new JProperty(p.Name, p.Value<string>().TrimEnd(' ')) },
                            { "ACO", p => p.Value<string>() == null ? p : new JProperty(p.Name, p.Value<string>().TrimEnd(' ')) },
                            { "ACOItem", p => p.Value<string>() == null ? p : new JProperty(p.Name, p.Value<string>().TrimEnd(' ')) },
                            { "Phase", p => p.Value<string>() == null ? p : new JProperty(p.Name, p.Value<string>().TrimEnd(' ')) },
                            { "UM", p => p.Value<string>() == null ? p : new JProperty(p.Name, p.Value<string>().TrimEnd(' '))}
                        }
                    ),
                    ChildPropertiesToRemove = new List<string>() {"JCCo", "Job", "ACO", "ACOItem"}
                };

                // Details must be joined into line items before line items are joined into
                // headers. The header join lists JCCo, Job and ACO for removal from items, and the
                // detail match still needs those fields.
                jcocs.Child = JoinParentAndChildren(jcocs.Child, jcodcs);
                var results = JoinParentAndChildren(jcohs, jcocs);
                foreach (JObject result in results)
                {
                    yield return result;
                }
            }
        }

        /// <summary>
        /// Any input that is not a JcChangeOrdersRefreshCacheInput yields an empty sequence. JCCo
        /// -1 reads every default company in full. Any other JCCo must be one of the default
        /// companies and is read with Job and ACO as filters.
        /// </summary>
        public IEnumerable<JObject> GetObjects(IRefreshCacheInput input)
        {
            int[] companies = SystemConfig.CompanyGroupConfigs.DefaultCompanies;

            var jcci = input as JcChangeOrdersRefreshCacheInput;
            if (jcci != null)
            {
                // As this method is an iterator, the exception surfaces on the first MoveNext, not
                // when GetObjects is called. For example, with defaults [1, 5], JCCo 3 throws and
                // JCCo 5 passes.
                if (jcci.JCCo != -1 && !companies.Contains(jcci.JCCo))
                {
                    throw new BusinessException(string.Format("JCCo ({0}) must be in System Configuration 'Default Companies'.", jcci.JCCo));
                }

                if (jcci.JCCo == -1)
                {
                    foreach (int company in companies)
                    {
                        foreach (var jcohJcoiJcod in GetChangeOrderObjects(company))
                        {
                            yield return jcohJcoiJcod;
                        }
                    }
                }
                else
                {
                    // Job and ACO are copied as given, so empty or null values fall through to the
                    // broader branches in GetChangeOrderObjects.
                    var cochangeOrderNaturalKey = new ChangeOrderNaturalKey()
                    {
                        JCCo = jcci.JCCo,
                        Job = jcci.Job,
                        ACO = jcci.ACO
                    };

                    foreach (var jcohJcoiJcod in GetChangeOrderObjects(jcci.JCCo, cochangeOrderNaturalKey))
                    {
                        yield return jcohJcoiJcod;
                    }
                }
            }
        }

        /// <summary>
        /// Looks up cache record IDs for the same selection GetObjects would read. All three
        /// optional constructor dependencies are needed, but only the HTTP client factory is
        /// checked before use. Input of any other type returns an empty sequence.
        /// </summary>
        public async Task<IEnumerable<int>> GetKeyIdsOfCachedRecordsAsync<T>(T input) where T: IRefreshCacheInput
        {
            if (_httpClientFactory == null)
            {
                throw new System.ApplicationException("Can't create AppNetwork client");
            }

            // The named client resolves the data object ID for the change-orders path, so it must
            // be registered with the factory under "AppNetwork".
            var appNetworkClient = _httpClientFactory.CreateClient("AppNetwork");
            var keyIds = new List<int>();

            var explorerFilters = new List<ExplorerFilter>();
            var jcci = input as JcChangeOrdersRefreshCacheInput;
            if (jcci != null)
            {
                // -1 reads every default company, one JCCo filter per company, as GetObjects does.
                if (jcci.JCCo == -1)
                {
                    // The data object ID is fetched once and reused for every company. IDs are
                    // appended in company order with no de-duplication; for example, defaults [1,
                    // 5] give company 1's IDs, then company 5's.
                    var dataObjectId = await appNetworkClient.GetProjectDataObjectId("vista/jc/2/change_orders");
                    foreach (int company in SystemConfig.CompanyGroupConfigs.DefaultCompanies)
                    {
                        keyIds.AddRange(
                            await _appNetworkExplorerClient.GetKeyIDsFromCacheRecords(
                                _organizationContext.GetOrganizationId(),
                                dataObjectId,
                                new List<ExplorerFilter>() { new ExplorerFilter() {PropertyName = "JCCo", Operator = "Equal", Value = company} })
                        );
                    }

                    return keyIds;
                }

                // Otherwise JCCo is always filtered. Job and ACO are added only when
                // they are non-empty, mirroring the SQL filters.
                explorerFilters.Add(new ExplorerFilter() {PropertyName = "JCCo", Operator = "Equal", Value = jcci.JCCo});
                if (!string.IsNullOrEmpty(jcci.Job))
                {
                    explorerFilters.Add(new ExplorerFilter() {PropertyName = "Job", Operator = "Equal", Value = jcci.Job});
                }
                if (!string.IsNullOrEmpty(jcci.ACO))
                {
                    explorerFilters.Add(new ExplorerFilter() {PropertyName = "ACO", Operator = "Equal", Value = jcci.ACO});
                }

                // A single call carries every collected filter. For example, JCCo 1 with Job
                // 'J100' and an empty ACO sends two filters, JCCo and Job.
                keyIds.AddRange(
                    await _appNetworkExplorerClient.GetKeyIDsFromCacheRecords(
                        _organizationContext.GetOrganizationId(),
                        await appNetworkClient.GetProjectDataObjectId("vista/jc/2/change_orders"),
                        explorerFilters)
                );

                return keyIds;
            }

            return Enumerable.Empty<int>();
        }
    }
}
