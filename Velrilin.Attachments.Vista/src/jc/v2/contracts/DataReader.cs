/*
 * Reads job-cost contracts from the Viewpoint SQL database as JSON objects, each with its contract
 * items nested under "ContractItems", and asks the AppNetwork explorer service for the key IDs of
 * cached contract records. Three readers fetch every contract for the configured companies, a
 * single contract by key, or contracts filtered by a refresh-cache input. Each builds a WHERE
 * clause and a parameter dictionary and hands them to QueryContracts, which runs a header query
 * and an items query with that same clause and joins their results. The enumerating readers are
 * iterators, so their connection opens on the first MoveNext and closes only when the caller
 * finishes or disposes the enumeration. GetKeyIdsOfCachedRecordsAsync needs the HTTP client
 * factory, explorer client and organization context, which the constructor lets callers leave
 * null.
 */
using Dapper;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.ApiClient.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Polly;
using Velrilin.Attachments.JsonUtilities;
using Velrilin.Attachments.Vista;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ExtensionMethods;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.jc.v2._Models;
using Velrilin.Attachments.Vista.jc.v2.contracts.refresh_cache;
using Velrilin.Attachments.Vista.shared.refresh_cache;
using Velrilin.Core;
using Velrilin.Core.Client;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace Velrilin.Attachments.Vista.jc.v2.contracts {
    public class DataReader : DataReaderBase, IRefreshCacheDataReader {
        private readonly IHttpClientFactory _httpClientFactory;
        private readonly IAppNetworkExplorerClient _appNetworkExplorerClient;
        private readonly IOrganizationContext _organizationContext;


        /// <summary>
        /// Passed to QueryForJObjectWithCustomFields as the property operations for contract header
        /// rows. Each entry returns a null-valued property unchanged and otherwise swaps in a copy
        /// whose text has trailing spaces removed, e.g. "1001  " becomes "1001". Only the space
        /// character is trimmed from the end; leading spaces and tabs stay.
        /// </summary>
        private readonly Dictionary<string, Func<JProperty, JProperty>> _contractPropertyOperations = new() {
          {"Contract", (property) => {
            // The null check matters because calling TrimEnd on a null string would throw a
            // NullReferenceException.
            return (property.Value.Value<string>() == null ? property : new JProperty(property.Name, property.Value.Value<string>().TrimEnd(' ')));
          }},
          {"Department", (property) => {
            return (property.Value.Value<string>() == null ? property : new JProperty(property.Name, property.Value.Value<string>().TrimEnd(' ')));
          }},
          {"PayTerms", (property) => {
            return (property.Value.Value<string>() == null ? property : new JProperty(property.Name, property.Value.Value<string>().TrimEnd(' ')));
          }},
          {"TaxCode", (property) => {
            return (property.Value.Value<string>() == null ? property : new JProperty(property.Name, property.Value.Value<string>().TrimEnd(' ')));
          }},
          {"ProcessGroup", (property) => {
            return (property.Value.Value<string>() == null ? property : new JProperty(property.Name, property.Value.Value<string>().TrimEnd(' ')));
          }},
          {"BillGroup", (property) => {
            return (property.Value.Value<string>() == null ? property : new JProperty(property.Name, property.Value.Value<string>().TrimEnd(' ')));
          }},
          {"JBTemplate", (property) => {
            return (property.Value.Value<string>() == null ? property : new JProperty(property.Name, property.Value.Value<string>().TrimEnd(' ')));
          }},
          {"MiscDistCode", (property) => {
            return (property.Value.Value<string>() == null ? property : new JProperty(property.Name, property.Value.Value<string>().TrimEnd(' ')));
          }},
          {"PotentialProject", (property) => {
            return (property.Value.Value<string>() == null ? property : new JProperty(property.Name, property.Value.Value<string>().TrimEnd(' ')));
          }},
          {"JBReviewerGroup", (property) => {
            return (property.Value.Value<string>() == null ? property : new JProperty(property.Name, property.Value.Value<string>().TrimEnd(' ')));
          }},
        };

        /// <summary>
        /// Same trimming for contract item rows. "Contract" is trimmed in both maps, so the
        /// JCCo/Contract match in QueryContracts compares values that were cleaned the same way on
        /// each side.
        /// </summary>
        private readonly Dictionary<string, Func<JProperty, JProperty>> _contractItemsPropertyOperations = new() {
          {"Contract", (property) => {
            return (property.Value.Value<string>() == null ? property : new JProperty(property.Name, property.Value.Value<string>().TrimEnd(' ')));
          }},
          {"Item", (property) => {
            return (property.Value.Value<string>() == null ? property : new JProperty(property.Name, property.Value.Value<string>().TrimEnd(' ')));
          }},
          {"Department", (property) => {
            return (property.Value.Value<string>() == null ? property : new JProperty(property.Name, property.Value.Value<string>().TrimEnd(' ')));
          }},
          {"TaxCode", (property) => {
            return (property.Value.Value<string>() == null ? property : new JProperty(property.Name, property.Value.Value<string>().TrimEnd(' ')));
          }},
          {"UM", (property) => {
            return (property.Value.Value<string>() == null ? property : new JProperty(property.Name, property.Value.Value<string>().TrimEnd(' ')));
          }},
          {"SIRegion", (property) => {
            return (property.Value.Value<string>() == null ? property : new JProperty(property.Name, property.Value.Value<string>().TrimEnd(' ')));
          }},
          {"SICode", (property) => {
            return (property.Value.Value<string>() == null ? property : new JProperty(property.Name, property.Value.Value<string>().TrimEnd(' ')));
          }},
          {"BillGroup", (property) => {
            return (property.Value.Value<string>() == null ? property : new JProperty(property.Name, property.Value.Value<string>().TrimEnd(' ')));
          }}
        };

        /// <summary>
        /// The last three dependencies are optional and are used only by
        /// GetKeyIdsOfCachedRecordsAsync. The readers that only query SQL can be built with just
        /// the config and logger.
        /// </summary>
        public DataReader(
            ViewpointSystemConfig systemConfig,
            ILogger logger,
            IHttpClientFactory httpClientFactory = null,
            IAppNetworkExplorerClient appNetworkExplorerClient = null,
            IOrganizationContext organizationContext = null
        ) : base(systemConfig, logger) {
            _httpClientFactory = httpClientFactory;
            _appNetworkExplorerClient = appNetworkExplorerClient;
            _organizationContext = organizationContext;
        }

        /// <summary>
        /// Shares one connection across all companies and runs one query per company. Results come
        /// out in company order, and within a company in Contract order from the ORDER BY.
        /// </summary>
        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed) {
            using (var conn = GetOpenConnection()) {
                foreach (var company in companyConfigSquashed.Companies) {
                    string whereClause = "WHERE JCCM.JCCo = @JCCo";
                    var queryParms = new Dictionary<string, object>() {
                        {"@JCCo", company }
                    };

                    IEnumerable<JObject> contracts = QueryContracts(whereClause, queryParms, conn);
                    foreach (var contract in contracts) {
                        yield return contract;
                    }
                }
            }
        }

        /// <summary>
        /// A nonzero KeyID takes precedence. For example, KeyID 42 ignores JCCo and Contract, while
        /// KeyID 0 looks the contract up by JCCo plus Contract.
        /// </summary>
        public JObject GetViewpointObject(ContractsKey contractKey) {
            string whereClause;
            Dictionary<string, object> queryParameters;
            if (contractKey.KeyID != 0) {
                whereClause = "WHERE JCCM.KeyID = @KeyID";
                queryParameters = new Dictionary<string, object>(){
                    { "@KeyID", contractKey.KeyID }
                };
            } else {
                whereClause = "WHERE JCCM.JCCo = @JCCo AND JCCM.Contract = @Contract";
                queryParameters = new Dictionary<string, object>(){
                    { "@JCCo", contractKey.JCCo },
                    { "@Contract", contractKey.Contract }
                };
            }

            using (var conn = GetOpenConnection()) {
                // FirstOrDefault pulls the first element before the using block disposes the
                // connection. It returns null when no contract matches.
                return QueryContracts(whereClause, queryParameters, conn).FirstOrDefault();
            }
        }

        /// <summary>
        /// Any input that is not a JcContractsRefreshCacheInput yields nothing. Because this is an
        /// iterator, the BusinessException below is raised during enumeration, after the connection
        /// has been opened, not when the method is called.
        /// </summary>
        public IEnumerable<JObject> GetObjects(IRefreshCacheInput input) {
            // Check config default companies to get list of companies, set on JCCo criteria if present
            var defaultCompanies = SystemConfig.CompanyGroupConfigs.DefaultCompanies;

            using (var conn = GetOpenConnection()) {
                var contractsInput = input as JcContractsRefreshCacheInput;
                if (contractsInput != null) {
                    // get a list of all default companies
                    List<int> companyKeyIds = new List<int>();
                    // A JCCo of -1 means every default company. For example, with defaults [1, 5],
                    // -1 queries company 1 then company 5, 5 queries only 5, and 7 throws.
                    if (contractsInput.JCCo == -1) {
                        companyKeyIds.AddRange(defaultCompanies);
                    } else {
                        if (!defaultCompanies.Contains(contractsInput.JCCo)) {
                            throw new BusinessException($"JCCo ({contractsInput.JCCo}) must be in System Configuration 'Default Companies'.");
                        }
                        companyKeyIds.Add(contractsInput.JCCo);
                    }


                    // iterate over default companies
                    foreach (int companyKeyId in companyKeyIds) {
                        string whereClause = "WHERE JCCM.JCCo = @JCCo";
                        Dictionary<string, object> queryParmeters = new() {
                            { "@JCCo", companyKeyId},
                        };

                        // The contract filter narrows each company's query only when a contract is
                        // given. An empty or null Contract returns all contracts of that company.
                        if (!string.IsNullOrEmpty(contractsInput.Contract)) {
                            whereClause += " AND JCCM.Contract = @Contract ";
                            queryParmeters.Add("@Contract",contractsInput.Contract);
                        }
                        IEnumerable<JObject> contracts = QueryContracts(whereClause, queryParmeters, conn);
                        foreach (var contract in contracts) {
                            yield return contract;
                        }
                    }
                }
            }
        }


        private IEnumerable<JObject> QueryContracts(
            string whereClause,
            Dictionary<string, object> queryParameters,
            SqlConnection conn
        ) {
            // The WHERE clause is spliced into the SQL text, so it must refer to the JCCM table.
            // Values travel only through the parameter dictionary.
            var sql = $@"
                    SELECT *
                    FROM JCCM WITH (NOLOCK)
                    {whereClause}
                    ORDER BY JCCo, Contract";

            // The items query reuses the header's WHERE clause through a join to JCCM, so the
            // JCCM-qualified conditions select exactly the items of the selected contracts. It
            // sorts on the same keys as the headers, followed by Item.
            var itemsSql = $@"
                    SELECT JCCI.*
                    FROM JCCM WITH (NOLOCK)
                    JOIN JCCI WITH (NOLOCK) ON
                        JCCM.JCCo = JCCI.JCCo AND
                        JCCM.Contract = JCCI.Contract
                    {whereClause}
                    ORDER BY JCCI.JCCo, JCCI.Contract, JCCI.Item"; // 60 second timeout

            // Header rows get the two extra properties MarginPct "0" and AUUseTrustAccounts "N"
            // plus the trimming operations. The final argument carries the 60-second timeout.
            IEnumerable<JObject> contracts = conn.QueryForJObjectWithCustomFields(sql, queryParameters, null, new List<JProperty>() {
                new JProperty("MarginPct", "0"),
                new JProperty("AUUseTrustAccounts", "N"),
            }, _contractPropertyOperations, null, 60);

            IEnumerable<JObject> contractItems = conn.QueryForJObjectWithCustomFields(itemsSql, queryParameters, null, null, _contractItemsPropertyOperations, null, 60);

            // Items are attached to the contract whose JCCo and Contract tokens are deep-equal, so
            // both type and value must match. The two key properties are then dropped from each
            // nested item because the parent already holds them.
            var result = JoinParentAndChildren(contracts, new ChildForJoin {
                ParentPropertyNameToCreate = "ContractItems",
                Child = contractItems,
                Match = (p, c) => JToken.DeepEquals(p["JCCo"], c["JCCo"]) && JToken.DeepEquals(p["Contract"], c["Contract"]),
                ChildPropertiesToRemove = new List<string>() { "JCCo", "Contract" }
            });

            return result;
        }


        /// <summary>
        /// Builds explorer filters from the input and asks the explorer client for matching key
        /// IDs, scoped to the current organization and to the project data object for
        /// "vista/jc/2/contracts". With JCCo -1 and an empty Contract the filter list stays empty.
        /// Throws when no HTTP client factory was supplied.
        /// </summary>
        public async Task<IEnumerable<int>> GetKeyIdsOfCachedRecordsAsync<T>(T input) where T : IRefreshCacheInput {
            if (_httpClientFactory == null) {
                throw new ApplicationException("Can't create AppNetwork client");
            }
            var executionServiceClient = _httpClientFactory.CreateClient("AppNetwork");
            List<int> result = new List<int>();
            List<ExplorerFilter> explorerFilters = new();
            if (input is JcContractsRefreshCacheInput) {
                // The cast goes through object because C# does not allow a direct cast from the
                // type parameter T to a class type.
                var inputv2 = (JcContractsRefreshCacheInput)(object)input;
                if (inputv2.JCCo != -1) {
                    // Mirrors GetObjects, where -1 means all companies, so no JCCo filter is sent
                    // in that case.
                    explorerFilters.Add(new ExplorerFilter {
                        PropertyName = "JCCo",
                        Operator = "Equal",
                        Value = inputv2.JCCo
                    });
                }

                if (!string.IsNullOrEmpty(inputv2.Contract)) {
                    explorerFilters.Add(new ExplorerFilter {
                        PropertyName = "Contract",
                        Operator = "Equal",
                        Value = inputv2.Contract
                    });
                }

                // have to get a list of keyIds from auto generated client
                result.AddRange(await _appNetworkExplorerClient.GetKeyIDsFromCacheRecords(_organizationContext.GetOrganizationId(), await executionServiceClient.GetProjectDataObjectId("vista/jc/2/contracts"), explorerFilters));
                return result;
            }
            // Input types other than JcContractsRefreshCacheInput return an empty sequence without
            // calling the explorer service. The AppNetwork client created above goes unused in
            // that case.
            return Enumerable.Empty<int>();
        }
    }
}
