/*
 * Reads pending change orders from PMOP, together with their PMOI items and each item's PMOL, PMOM
 * and PMOA rows, and nests them into JSON objects. Each database entry point opens a connection
 * and builds a WHERE clause and its parameters. It passes them to GetPendingChangeOrder, which
 * runs five key-ordered queries and joins the results from the bottom up on shared key columns.
 * GetViewpointObjects streams rows for each configured company up to KeyID limits read once at the
 * start, while GetObjects and GetPendingChangeOrderByNaturalKey narrow the read to one project or
 * one change order. GetKeyIdsOfCachedRecordsAsync asks the cache explorer service, not the
 * database, which KeyIDs are already cached for the same filter.
 */
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.ExtensionMethods;
using Velrilin.Attachments.Vista.pm.v2.pend_change_orders.refresh_cache;
using Velrilin.Attachments.Vista.shared.refresh_cache;
using Velrilin.Core;
using Velrilin.Core.Client;
using System.Collections.Generic;
using System;
using System.Data;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

#nullable enable

namespace Velrilin.Attachments.Vista.pm.v2.pend_change_orders
{
    public class DataReader: DataReaderBase, IRefreshCacheDataReader
    {
        /// <summary>
        /// Only GetKeyIdsOfCachedRecordsAsync uses these three collaborators, so a reader built
        /// without them can still run every database read.
        /// </summary>
        private readonly IAppNetworkExplorerClient _appNetworkExplorerClient;
        private readonly IHttpClientFactory _httpClientFactory;
        private readonly IOrganizationContext _organizationContext;

        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger, CacheWriterObjectConfig config = null, IAppNetworkExplorerClient appNetworkExplorerClient = null, IHttpClientFactory httpClientFactory = null, IOrganizationContext organizationContext = null) : base(systemConfig, logger)
        {
            _httpClientFactory = httpClientFactory;
            _appNetworkExplorerClient = appNetworkExplorerClient;
            _organizationContext = organizationContext;
        }

        /// <summary>
        /// Natural key columns of a header (four) and of an item (the same four plus PCOItem); they
        /// drive both parent/child matching and the per-column operation applied when rows are
        /// read.
        /// </summary>
        readonly string[] _pmopKeyProperties = { "PMCo", "Project", "PCOType", "PCO" };
        readonly string[] _pmoiKeyProperties = { "PMCo", "Project", "PCOType", "PCO", "PCOItem" };

        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            // Both maximum KeyIDs are read once, before any company is queried, so every company
            // is bounded by the same snapshot and rows added while the loop runs are left out; a
            // null maximum falls back to 0.
            using var connection = GetOpenConnection();
            var maxChangeOrderKeyId = connection.QueryMaxKeyIdFromView("PMOP", Logger);
            var maxItemKeyId = connection.QueryMaxKeyIdFromView("PMOI", Logger);

            foreach (int pmco in companyConfigSquashed.Companies)
            {
                // Headers are bounded only by p.KeyID, while the item and child queries get the
                // second clause, which also bounds i.KeyID; all three parameters share one
                // dictionary.
                var objects = GetPendingChangeOrder(connection,
                    @"WHERE p.PMCo = @PMCo AND p.KeyID <= @MaxKeyId",
                    new Dictionary<string, object> { { "@PMCo", pmco }, { "@MaxKeyId", maxChangeOrderKeyId ?? 0 }, { "@MaxItemKeyId", maxItemKeyId ?? 0 } },
                    @"WHERE p.PMCo = @PMCo AND p.KeyID <= @MaxKeyId AND i.KeyID <= @MaxItemKeyId");
                // Results are yielded lazily, so the connection stays open until the caller
                // finishes or disposes the enumeration.
                foreach(var obj in objects)
                {
                    yield return obj;
                }
            }
        }

        /// <summary>
        /// Returns null when no header matches the four-part key; the same clause also filters the
        /// item queries, where p still names the PMOP alias.
        /// </summary>
        public JObject? GetPendingChangeOrderByNaturalKey(int pmco, string project, string pcotype, string pco)
        {
            using var connection = GetOpenConnection();
            return GetPendingChangeOrder(connection,
                @"WHERE p.PMCo = @PMCo and p.Project = @Project and p.PCOType = @PCOType and p.PCO = @PCO",
                 new Dictionary<string, object> { { "@PMCo", pmco }, { "@Project", project }, { "@PCOType", pcotype }, { "@PCO", pco } })
                .FirstOrDefault();
        }

        /// <summary>
        /// All five queries use alias p for PMOP, so one clause shape fits them all; when the
        /// caller passes no separate item clause, the header clause is reused for items and
        /// children.
        /// </summary>
        private IEnumerable<JObject> GetPendingChangeOrder(IDbConnection connection, string whereClause, Dictionary<string, object> parameters, string? pcoItemWhereClause = null)
        {
            if (pcoItemWhereClause is null)
            {
                pcoItemWhereClause = whereClause;
            }
            // Every query orders by its key columns, so parents and children come back in the same
            // key order.
            var pendChangeOrdersDetails = QueryForPMOP(connection, whereClause, parameters);
            var pendChangeOrdersItems = QueryForPMOI(connection, pcoItemWhereClause, parameters);
            var pmolItems = QueryForPMOIChild(connection, "PMOL", pcoItemWhereClause, "ORDER BY c.PMCo, c.Project, c.PCOType, c.PCO, c.PCOItem, c.PhaseGroup, c.Phase, c.CostType", parameters);
            var pmomItems = QueryForPMOIChild(connection, "PMOM", pcoItemWhereClause, "ORDER BY c.PMCo, c.Project, c.PCOType, c.PCO, c.PCOItem, c.PhaseGroup, c.CostType", parameters);
            var pmoaItems = QueryForPMOIChild(connection, "PMOA", pcoItemWhereClause, "ORDER BY c.PMCo, c.Project, c.PCOType, c.PCO, c.PCOItem, c.AddOn", parameters);

            // Joins run inside out: items are first joined with their PMOL, PMOM and PMOA rows as
            // EstimatePurchaseDetails, Markups and AddOns, matched on all five item keys, and the
            // joined items are then joined to headers as LineItems on the four header keys. For
            // example, a PMOL row with PCOItem 2 goes with item 2 of its change order, and that
            // item goes with its PMOP header.
            return JoinParentAndChildren(pendChangeOrdersDetails,
                GetChildForJoin(JoinParentAndChildren(pendChangeOrdersItems,
                    GetChildForJoin(pmolItems, "EstimatePurchaseDetails", _pmoiKeyProperties),
                    GetChildForJoin(pmomItems, "Markups", _pmoiKeyProperties),
                    GetChildForJoin(pmoaItems, "AddOns", _pmoiKeyProperties)),
                    "LineItems", _pmopKeyProperties));
        }

        /// <summary>
        /// The caller's clause must refer to alias p; the key columns go through the same operation
        /// as on items, so the values compared in Match line up.
        /// </summary>
        private IEnumerable<JObject> QueryForPMOP(IDbConnection connection, string whereClause, Dictionary<string, object> parameters)
        {
            return connection.QueryForJObjectWithCustomFields($@"
                    SELECT *
                    FROM PMOP p WITH (NOLOCK)
                    {whereClause}
                    ORDER BY PMCo, Project, PCOType, PCO
                ",
                parameters, propertyOperations: GetTrimRightIfString(_pmopKeyProperties));
        }

        /// <summary>
        /// Items are reached through PMOP so the same p-based clause can filter them, but only item
        /// columns are returned.
        /// </summary>
        private IEnumerable<JObject> QueryForPMOI(IDbConnection connection, string whereClause, Dictionary<string, object> parameters)
        {
            return connection.QueryForJObjectWithCustomFields($@"
                    SELECT i.*
                    FROM PMOP p WITH (NOLOCK) JOIN PMOI i WITH (NOLOCK) ON
                        p.PMCo = i.PMCo AND
                        p.Project = i.Project AND
                        p.PCOType = i.PCOType AND
                        p.PCO = i.PCO
                    {whereClause}
                    ORDER BY i.PMCo, i.Project, i.PCOType, i.PCO, i.PCOItem
                ",
                parameters, propertyOperations: GetTrimRightIfString(_pmoiKeyProperties));
        }

        /// <summary>
        /// Shared query for the three child tables: it joins header to item to child on the key
        /// columns and returns only child columns. childTable and orderByClause are inserted as
        /// text, and the callers pass only fixed table names and an ORDER BY over alias c.
        /// </summary>
        private IEnumerable<JObject> QueryForPMOIChild(IDbConnection connection, string childTable, string whereClause, string orderByClause, Dictionary<string, object> parameters)
        {
            return connection.QueryForJObjectWithCustomFields($@"
                    SELECT c.*
                    FROM PMOP p WITH (NOLOCK)
                    JOIN PMOI i WITH (NOLOCK) ON
	                    p.PMCo = i.PMCo AND
	                    p.Project = i.Project AND
	                    p.PCOType = i.PCOType AND
	                    p.PCO = i.PCO
                    JOIN {childTable} c WITH (NOLOCK) ON
                        c.PMCo = i.PMCo AND
                        c.Project = i.Project AND
                        c.PCOType = i.PCOType AND
                        c.PCO = i.PCO AND
                        c.PCOItem = i.PCOItem
                    {whereClause}
                    {orderByClause}
                ",
                parameters, propertyOperations: GetTrimRightIfString(_pmoiKeyProperties));
        }

        /// <summary>
        /// Match treats a parent and child as related only when every listed key property is equal
        /// under JToken.DeepEquals, and the same key names are listed in ChildPropertiesToRemove.
        /// </summary>
        private ChildForJoin GetChildForJoin(IEnumerable<JObject> child, string parentPropertyNameToCreate, string[] keyProperties) => new()
        {
            Child = child,
            ParentPropertyNameToCreate = parentPropertyNameToCreate,
            ChildPropertiesToRemove = keyProperties.ToList(),
            Match = (JObject p, JObject c) => keyProperties.All(prop => JToken.DeepEquals(p[prop], c[prop]))
        };

        /// <summary>
        /// Maps each key column name to DbConnectionExtensions.TrimRightIfString, which the query
        /// helper applies as that column's property operation.
        /// </summary>
        private Dictionary<string, Func<JProperty, JProperty?>> GetTrimRightIfString(string[] keyProperties) =>
            keyProperties.ToDictionary(p => p, _ => DbConnectionExtensions.TrimRightIfString);

        /// <summary>
        /// A by-key input narrows the read to one change order and a by-project input to one
        /// project; any other input leaves the WHERE clause empty, so the queries run without a
        /// filter.
        /// </summary>
        public IEnumerable<JObject> GetObjects(IRefreshCacheInput input)
        {
            using var connection = GetOpenConnection();

            var whereClause = string.Empty;
            var parameters = new Dictionary<string, object>();

            if (input is PendChangeOrderRefreshCacheInputByKey refreshCacheInputByKey)
            {
                whereClause = "WHERE p.PMCo = @PMCo AND p.Project = @Project AND p.PCOType = @PCOType AND p.PCO = @PCO";
                parameters.Add("@PMCo", refreshCacheInputByKey.PMCo);
                parameters.Add("@Project", refreshCacheInputByKey.Project);
                parameters.Add("@PCOType", refreshCacheInputByKey.PCOType);
                parameters.Add("@PCO", refreshCacheInputByKey.PCO);
            }
            else if (input is PendChangeOrderRefreshCacheInputByProject refreshCacheByProjectInput)
            {
                whereClause = "WHERE p.PMCo = @PMCo AND p.Project = @Project";
                parameters.Add("@PMCo", refreshCacheByProjectInput.PMCo);
                parameters.Add("@Project", refreshCacheByProjectInput.Project);
            }

            // No item clause is passed, so the header clause also filters items and their
            // children.
            var pendingChangeOrder = GetPendingChangeOrder(
                connection,
                whereClause,
                parameters);

            foreach (var o in pendingChangeOrder)
            {
                yield return o;
            }
        }

        /// <summary>
        /// Builds explorer filters that mirror the WHERE clauses of GetObjects, resolves the data
        /// object id for the pending change orders path, and asks the explorer client for the
        /// cached KeyIDs in the current organization; other input types send an empty filter list.
        /// </summary>
        public async Task<IEnumerable<int>> GetKeyIdsOfCachedRecordsAsync<T>(T input) where T : IRefreshCacheInput
        {
            var httpClient = _httpClientFactory.CreateClient("AppNetwork");

            var explorerFilters = new List<ExplorerFilter>();
            if (input is PendChangeOrderRefreshCacheInputByKey refreshCacheInputByKey)
            {
                explorerFilters = new List<ExplorerFilter>()
                    {
                        new ExplorerFilter()
                        {
                            PropertyName = "PMCo",
                            Operator = "Equal",
                            Value = refreshCacheInputByKey.PMCo
                        },
                        new ExplorerFilter()
                        {
                            PropertyName = "Project",
                            Operator = "Equal",
                            Value = refreshCacheInputByKey.Project
                        },
                        new ExplorerFilter()
                        {
                            PropertyName = "PCOType",
                            Operator = "Equal",
                            Value = refreshCacheInputByKey.PCOType
                        },
                        new ExplorerFilter()
                        {
                            PropertyName = "PCO",
                            Operator = "Equal",
                            Value = refreshCacheInputByKey.PCO
                        }
                    };
            }
            else if (input is PendChangeOrderRefreshCacheInputByProject refreshCacheByProjectInput)
            {
                explorerFilters = new List<ExplorerFilter>()
                    {
                        new ExplorerFilter()
                        {
                            PropertyName = "PMCo",
                            Operator = "Equal",
                            Value = refreshCacheByProjectInput.PMCo
                        },
                        new ExplorerFilter()
                        {
                            PropertyName = "Project",
                            Operator = "Equal",
                            Value = refreshCacheByProjectInput.Project
                        }
                    };
            }

            var pcoDataObjectId = await httpClient.GetProjectDataObjectId("vista/pm/2/pend_change_orders");

            return await _appNetworkExplorerClient.GetKeyIDsFromCacheRecords(_organizationContext.GetOrganizationId(), pcoDataObjectId, explorerFilters);
        }
    }
}
