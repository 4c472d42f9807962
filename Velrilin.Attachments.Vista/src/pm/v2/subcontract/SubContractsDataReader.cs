/*
 * Reads subcontract headers from SLHDPM, their interfaced items from SLITPM and their pending,
 * non-interfaced items from PMSL, and nests the item rows under each header as JSON. Each reading
 * entry point builds a WHERE fragment that begins with " AND " and a matching parameter
 * dictionary. It passes both to GetViewpointObjectResults, where QueryBuilder applies the same
 * filter to all three queries before the rows are joined on SLCo and SL.
 * GetKeyIdsOfCachedRecordsAsync works on the cache side: it asks the AppNetwork explorer for the
 * KeyIDs of records already cached for the same kind of input.
 */
using Dapper;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Polly;
using Polly.Timeout;
using Velrilin.Attachments.Vista;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ExtensionMethods;
using Velrilin.Core;
using Velrilin.Core.Client;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Velrilin.Attachments.Vista.shared.refresh_cache;
using Velrilin.Attachments.Vista.pm.v2.subcontract.refresh_cache;
using Velrilin.Attachments.Vista.pm.v2.subcontract._Models;

namespace Velrilin.Attachments.Vista.pm.v2.subcontract
{
    public class SubContractsDataReader : DataReaderBase, IRefreshCacheDataReader
    {
        #region Properties
        readonly IAppNetworkExplorerClient _appNetworkExplorerClient;
        readonly IHttpClientFactory _httpClientFactory;
        readonly IOrganizationContext _organizationContext;
        /// <summary>
        /// Columns that link each item row to its header. They drive the join match and are passed
        /// as the properties to remove from each nested child.
        /// </summary>
        readonly string[] _keyProperties = new[] { "SLCo", "SL" };
        #endregion

        #region Constructor
        /// <summary>
        /// Leaves the AppNetwork dependencies null, so an instance built this way can read rows,
        /// but GetKeyIdsOfCachedRecordsAsync throws.
        /// </summary>
        public SubContractsDataReader(ViewpointSystemConfig systemConfig, ILogger logger) : base(systemConfig, logger)
        {

        }

        /// <summary>
        /// Keeps the explorer client, HTTP client factory and organization context that
        /// GetKeyIdsOfCachedRecordsAsync needs.
        /// </summary>
        public SubContractsDataReader(ViewpointSystemConfig systemConfig, ILogger logger, CacheWriterObjectConfig config, IAppNetworkExplorerClient appNetworkExplorerClient, IHttpClientFactory httpClientFactory, IOrganizationContext organizationContext) : base(systemConfig, logger)
        {
            _appNetworkExplorerClient = appNetworkExplorerClient;
            _httpClientFactory = httpClientFactory;
            _organizationContext = organizationContext;
        }
        #endregion

        #region Generate Query
        /// <summary>
        /// Header query. {0} receives the WHERE clause from QueryBuilder or nothing, and the ORDER
        /// BY keeps headers in SLCo, SL order.
        /// </summary>
        readonly string QUERY_MAIN_RESULTS = @"
            SELECT SLHDPM.*
            FROM SLHDPM WITH (NOLOCK)
            {0}
            ORDER BY SLHDPM.SLCo, SLHDPM.SL";
        /// <summary>
        /// Selects PMSL lines whose SL is set and that have no InterfaceDate. It keeps record type
        /// O lines that have no ACO or have a PCO, and record type C lines that have an ACO or a
        /// PCO. Here {0} is followed by AND, so when a filter is given, it and these conditions
        /// form one WHERE clause.
        /// </summary>
        readonly string QUERY_NON_INTERFACED_ITEMS = @"
            SELECT PMSL.*
            FROM SLHDPM WITH (NOLOCK)
            INNER JOIN PMSL WITH (NOLOCK) ON SLHDPM.SLCo = PMSL.SLCo AND SLHDPM.SL = PMSL.SL
            {0} AND
            PMSL.SL is not null AND
            PMSL.InterfaceDate is null AND 
            (
                (
                    PMSL.RecordType = 'O' AND 
                    (
                        PMSL.ACO is null or PMSL.PCO is not null
                    )
                )
                or 
                (
                    PMSL.RecordType = 'C' AND 
                    (
                        PMSL.ACO is not null or PMSL.PCO is not null
                    )
                )
            )
            ORDER BY PMSL.SLCo, PMSL.SL, PMSL.PMCo, PMSL.Project, PMSL.Seq";
        /// <summary>
        /// Interfaced items of the filtered headers, ordered down to SLItem within each
        /// subcontract.
        /// </summary>
        readonly string QUERY_INTERFACED_ITEMS = @"
            SELECT SLITPM.*
            FROM SLHDPM WITH (NOLOCK)
            INNER JOIN SLITPM WITH (NOLOCK) ON SLHDPM.SLCo = SLITPM.SLCo AND SLHDPM.SL = SLITPM.SL
            {0}
            ORDER BY SLITPM.SLCo, SLITPM.SL, SLITPM.SLItem";

        private (string, string, string) QueryBuilder(string whereQuery)
        {
            if(!string.IsNullOrEmpty(whereQuery))
            {
                whereQuery = whereQuery.Substring(4, whereQuery.Length - 4).Trim();
                whereQuery = "WHERE " + whereQuery;
            }
            var query_main_results = string.Format(QUERY_MAIN_RESULTS, whereQuery);
            var query_non_interfaced_items = string.Format(QUERY_NON_INTERFACED_ITEMS, whereQuery);
            var query_interfaced_items = string.Format(QUERY_INTERFACED_ITEMS, whereQuery);

            return (query_main_results, query_non_interfaced_items, query_interfaced_items);
        }

        /// <summary>
        /// Describes one child set for the join: its rows, the header property to create for them,
        /// and a match that pairs an item with a header when both SLCo and SL are equal as JSON
        /// tokens.
        /// </summary>
        private ChildForJoin GetChildForJoin(IEnumerable<JObject> child, string parentPropertyNameToCreate, string[] keyProperties)
        {
            return new ChildForJoin()
            {
                Child = child,
                ParentPropertyNameToCreate = parentPropertyNameToCreate,
                ChildPropertiesToRemove = keyProperties.ToList(),
                Match = (p, c) => JToken.DeepEquals(
                    p["SLCo"], c["SLCo"]
                ) && JToken.DeepEquals(
                    p["SL"], c["SL"]
                )
            };
        }

        #endregion

        #region Get Objects
        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            var whereQuery = string.Empty;
            using var connection = GetOpenConnection();

            foreach (var slco in companyConfigSquashed.Companies)
            {
                var columnObjectDictionary = new Dictionary<string, object> { { "@SLCo", slco } };

                whereQuery += " AND SLHDPM.SLCo = @SLCo";

                foreach (var viewpointObject in GetViewpointObjectResults(columnObjectDictionary, whereQuery))
                {
                    yield return viewpointObject;
                }
            }
        }
        #endregion

        #region Get Object
        /// <summary>
        /// Reads one subcontract by its full key and returns it, or null when no header matches.
        /// </summary>
        public JObject GetViewpointObject(int slco, string sl)
        {
            using var connection = GetOpenConnection();

            var columnObjectDictionary = new Dictionary<string, object> {
                { "@SLCo", slco },
                { "@SL", sl }
            };

            var whereQuery = " AND SLHDPM.SLCo = @SLCo AND SLHDPM.SL = @SL";

            var viewpointObject = GetViewpointObjectResults(columnObjectDictionary, whereQuery);
            return viewpointObject.FirstOrDefault();
        }
        #endregion

        #region Get Object Results
        /// <summary>
        /// Opens its own connection and runs the header query and both item queries with the same
        /// parameters. It maps the item rows to JObject before handing everything to the base join.
        /// As an iterator, it runs no query until the caller enumerates, and the connection stays
        /// open until that enumeration ends or is disposed.
        /// </summary>
        private IEnumerable<JObject> GetViewpointObjectResults(Dictionary<string, object> columnObjectDictionary, string whereQuery)
        {
            using var connection = GetOpenConnection();
            var (query_main_results, query_non_interfaced_items, query_interfaced_items) = QueryBuilder(whereQuery);

            var result_MainResult = connection.Query<dynamic>(query_main_results, columnObjectDictionary);
            var result_NonInterfacedItems = connection.Query<dynamic>(query_non_interfaced_items, columnObjectDictionary).Select(row => JObject.FromObject((object)row));
            var result_InterfacedItems = connection.Query<dynamic>(query_interfaced_items, columnObjectDictionary).Select(row => JObject.FromObject((object)row));
            // Header property names under which each child set is nested. Both sets use the
            // SLCo/SL match.
            var joins = new List<ChildForJoin>
            {
                GetChildForJoin(result_InterfacedItems, "SubContractInterfacedItems", _keyProperties),
                GetChildForJoin(result_NonInterfacedItems, "SubContractNonInterfacedItems", _keyProperties),
            };
            foreach (var viewpointObject in RunQuery_HandleJoinsAndConvertToJObject(result_MainResult, joins))
            {
                yield return viewpointObject;
            }
        }
        #endregion

        #region Get Records
        /// <summary>
        /// Reads subcontracts for a refresh-cache input. The by-SL input filters on SLCo and SL,
        /// and the by-job input filters on the header's JCCo and Job. Any other input type adds no
        /// filter and no parameters.
        /// </summary>
        public IEnumerable<JObject> GetObjects(IRefreshCacheInput input)
        {
            var columnObjectDictionary = new Dictionary<string, object>();
            var whereQuery = string.Empty;

            if (input is SubcontractsRefreshCacheInputBySL subcontractsInportBySL)
            {
                columnObjectDictionary.Add("@SLCo", subcontractsInportBySL.SLCo);
                columnObjectDictionary.Add("@SL", subcontractsInportBySL.SL);

                whereQuery += " AND SLHDPM.SLCo = @SLCo AND SLHDPM.SL = @SL";
            }
            else if (input is SubcontractsRefreshCacheInputByJob subcontractsInportByJob)
            {
                columnObjectDictionary.Add("@JCCo", subcontractsInportByJob.JCCo);
                columnObjectDictionary.Add("@Job", subcontractsInportByJob.Job);

                whereQuery += " AND SLHDPM.JCCo = @JCCo AND SLHDPM.Job = @Job";
            }

            foreach (var viewpointObject in GetViewpointObjectResults(columnObjectDictionary, whereQuery))
            {
                yield return viewpointObject;
            }
        }
        #region Get Ids as List
        /// <summary>
        /// Returns the KeyIDs of cached subcontract records that match the input. Only the by-SL
        /// and by-job input types are accepted; anything else raises a BusinessException.
        /// </summary>
        public async Task<IEnumerable<int>> GetKeyIdsOfCachedRecordsAsync<T>(T input) where T : IRefreshCacheInput
        {
            if (_httpClientFactory == null) throw new ApplicationException("Can't create AppNetwork client");

            if (input is SubcontractsRefreshCacheInputBySL == false &&
                input is SubcontractsRefreshCacheInputByJob == false)
            {
                throw new BusinessException("Invalid Input: input pattern not recognized.");
            }

            var explorerFilters = new List<ExplorerFilter>();

            // Adds a filter only for values that are set: SLCo is skipped when it is 0, and SL
            // when it is null. An input with neither sends an empty filter list.
            if (input is SubcontractsRefreshCacheInputBySL inputBySL)
            {
                if (inputBySL.SLCo != 0)
                {

                    explorerFilters.Add(new ExplorerFilter() { PropertyName = nameof(SubcontractKey.SLCo), Operator = "Equal", Value = inputBySL.SLCo });
                }

                if (inputBySL.SL != null)
                {
                    explorerFilters.Add(new ExplorerFilter() { PropertyName = nameof(SubcontractKey.SL), Operator = "Equal", Value = inputBySL.SL });
                }
            }
            else if (input is SubcontractsRefreshCacheInputByJob inputByJob)
            {
                // Job input follows the same rule: JCCo is skipped when null, and Job when null or
                // empty. The filter names here are literal strings, not taken from SubcontractKey.
                if (inputByJob.JCCo != null)
                {
                    explorerFilters.Add(new ExplorerFilter() { PropertyName = "JCCo", Operator = "Equal", Value = inputByJob.JCCo });
                }

                if (!string.IsNullOrEmpty(inputByJob.Job))
                {
                    explorerFilters.Add(new ExplorerFilter() { PropertyName = "Job", Operator = "Equal", Value = inputByJob.Job });
                }
            }

            List<int> result = new List<int>();

            // Resolves the data object id for the same endpoint that SubcontractsRefreshCache
            // stores as its cache endpoint. It then asks the explorer for matching KeyIDs within
            // the current organization.
            var projectDataObjectId = await _httpClientFactory.CreateClient("AppNetwork").GetProjectDataObjectId("vista/pm/2/subcontracts");
            result.AddRange(await _appNetworkExplorerClient.GetKeyIDsFromCacheRecords(_organizationContext.GetOrganizationId(), projectDataObjectId, explorerFilters));
            return result;
        }
        #endregion
        #endregion
    }
}
