/*
 * Reads rows from the GLDT table and returns them as JObjects. GetViewpointObjects walks every
 * configured company and builds a WHERE clause from the company plus optional month and account
 * filters taken from the config. GetObjects answers one refresh request for a single company,
 * month and account list. Both paths build the SQL text and a parameter dictionary in step, then
 * hand them to GetTransactions, which runs one query on the connection they opened.
 * GetKeyIdsOfCachedRecordsAsync looks up already cached records with the same company, month and
 * account criteria through the explorer client.
 */
using Dapper;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.gl.v2.transactions._Model;
using Velrilin.Attachments.Vista.shared.refresh_cache;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ConfigModels;
using System.Net.Http;
using Velrilin.Core;
using Velrilin.Core.Client;
using System.Threading.Tasks;
using PriviNia.Core;
using Velrilin.Attachments.Vista.ExtensionMethods;

namespace Velrilin.Attachments.Vista.gl.v2.transactions
{
    public class TransactionDataReader : DataReaderBase, IRefreshCacheDataReader
    {
        private readonly TransactionDataReaderConfig _config;
        private readonly ILogger _logger;
        private readonly string _gLAcctsFilter;
        private readonly IHttpClientFactory _httpClientFactory;
        private readonly IAppNetworkExplorerClient _appNetworkExplorerClient;
        private readonly IOrganizationContext _organizationContext;

        public TransactionDataReader(ViewpointSystemConfig systemConfig, ILogger logger,
            TransactionDataReaderConfig config, IHttpClientFactory httpClientFactory,
            IAppNetworkExplorerClient appNetworkExplorerClient,
            IOrganizationContext organizationContext) : base(systemConfig, logger)
        {
            _config = config;
            _logger = logger;
            // The filter is copied once at construction; a null config leaves it null, which
            // AddGLAcctsFilter treats as no account filter.
            _gLAcctsFilter = _config?.GLAcctFilter;

            _httpClientFactory = httpClientFactory;
            _appNetworkExplorerClient = appNetworkExplorerClient;
            _organizationContext = organizationContext;
        }

        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            // One connection serves every company; since this is an iterator, it stays open until
            // enumeration ends or the enumerator is disposed.
            using (var conn = GetOpenConnection())
            {
                foreach (var company in companyConfigSquashed.Companies)
                {
                    // Parameters and WHERE text are rebuilt for each company, so names such as
                    // @Mth and @GLAcct0 never collide in one dictionary.
                    var filterParams = new Dictionary<string, object>();
                    string sqlParams = "GLDT.GLCo = @GLCo";
                    filterParams.Add("@GLCo", company);

                    // The base clause must come first because each fragment the helpers append
                    // starts with AND.
                    AddMthFilter(ref filterParams, ref sqlParams);
                    AddGLAcctsFilter(ref filterParams, ref sqlParams);

                    var transactions = GetTransactions(conn, filterParams, sqlParams);
                    foreach (var item in transactions)
                    {
                        yield return item;
                    }
                }
            }
        }

        /// <summary>
        /// A lookback start period wins when present; otherwise MthFilter is parsed with the
        /// current culture and snapped to day 01, so any day in a month filters from that month's
        /// start. If neither gives a value, no Mth clause is added. sqlParams is passed by ref
        /// because appending makes a new string that the caller must receive.
        /// </summary>
        private void AddMthFilter(ref Dictionary<string, object> filterParams, ref string sqlParams)
        {
            string filterValue = null;

            if (_config.GetLookbackStartPeriod() != null)
            {
                filterValue = _config.GetLookbackStartPeriod()?.ToString("yyyy-MM-dd");
            }
            else
            {
                if (DateTime.TryParse(_config.MthFilter, out DateTime mth))
                {
                    filterValue = mth.ToString("yyyy-MM-01");
                }
            }

            if (filterValue != null)
            {
                sqlParams += " AND GLDT.Mth >= @Mth";
                filterParams.Add("@Mth", filterValue);
            }
        }

        private void AddGLAcctsFilter(ref Dictionary<string, object> filterParams, ref string sqlParams)
        {
            // Null, empty or whitespace config means every account for the company is read.
            if (string.IsNullOrWhiteSpace(_gLAcctsFilter))
            {
                _logger.Info($"No GLAcct filter provided in the service configuration. Skipping filter.");
                return;
            }

            // Entries are split on commas without trimming, so "1000, 2000" sends " 2000" as the
            // second value.
            var glAcctValues = _gLAcctsFilter.Split(',');
            // This joined text only feeds the log message; the query itself uses parameters.
            var glAccts = string.Join("', '", glAcctValues);
            sqlParams += $" AND GLDT.GLAcct IN ({AddInParameters(filterParams, "@GLAcct", glAcctValues)})";
            _logger.Info($"GLAcct filter provided in the service configuration. Filtering for '{glAccts}'.");
        }

        private static string AddInParameters(Dictionary<string, object> filterParams, string prefix,
            IEnumerable<string> values)
        {
            var valueList = values.ToList();
            // An empty list gets one empty-string parameter so the generated IN list is never
            // empty, which SQL Server rejects as invalid syntax.
            if (valueList.Count == 0) valueList.Add(string.Empty);

            var names = new List<string>();
            foreach (var value in valueList)
            {
                var name = prefix + names.Count;
                filterParams.Add(name, value);
                names.Add(name);
            }

            return string.Join(", ", names);
        }

        private IEnumerable<JObject> GetTransactions(SqlConnection conn, Dictionary<string, object> filterParams,
            string sqlParams)
        {
            // Only fixed fragments built in this class are interpolated; every value travels as a
            // parameter. NOLOCK reads without shared locks, so rows from uncommitted transactions
            // can appear.
            var sql = $@"
                SELECT *
                FROM GLDT WITH (NOLOCK)
                WHERE {sqlParams} 
                ORDER BY GLCo, Mth, GLAcct";

            // Track single JSON property transformations, this will trim the ENTIRE GLAcct property
            var propertyTransformations = new Dictionary<string, Func<JProperty, JProperty>>
            {
                { "GLAcct", jp => jp.TrimTrailingWhiteSpace() }
            };

            return conn.QueryForJObjectWithCustomFields(sql, (object)filterParams,
                propertyOperations: propertyTransformations);
        }

        /// <summary>
        /// Only TransactionRefreshCacheInput is handled; any other input yields nothing. Since this
        /// is an iterator, the GLCo check throws on first enumeration, not at the call. Rows are
        /// returned for Mth only.
        /// </summary>
        public IEnumerable<JObject> GetObjects(IRefreshCacheInput input)
        {
            if (input is TransactionRefreshCacheInput filterInput)
            {
                using (var conn = GetOpenConnection())
                {
                    var companies = GetViewpointCompanyConfigurations();
                    // The company list is reread on each call, and a GLCo outside it throws before
                    // any transaction query runs.
                    if (!companies.Companies.Any(o => o == filterInput.GLCo)) throw new Exception($"Invalid GLCo: {filterInput.GLCo}");

                    var filterParams = new Dictionary<string, object>
                    {
                        { "@GLCo", filterInput.GLCo},
                        { "@Mth", filterInput.Mth }
                    };

                    // Mth is matched exactly here, unlike the >= bound in AddMthFilter, so one
                    // request covers a single month.
                    var queryParams = $" GLDT.GLCo = @GLCo AND GLDT.Mth = @Mth";
                    // An empty GLAcct list is not rejected here; AddInParameters then queries for
                    // the empty-string account, and only Validate on the input refuses empty
                    // lists.
                    queryParams += $" AND GLDT.GLAcct IN ({AddInParameters(filterParams, "@GLAcct", filterInput.GLAcct)})";

                    // All rows are read into a list before the first one is yielded.
                    var transactions = GetTransactions(conn, filterParams, queryParams)
                        .ToList();

                    foreach (var entry in transactions)
                    {
                        yield return entry;
                    }
                }
            }
        }

        public async Task<IEnumerable<int>> GetKeyIdsOfCachedRecordsAsync<T>(T input) where T : IRefreshCacheInput
        {
            // Any other input type returns null rather than an empty sequence, so callers must
            // check for null.
            if (input is TransactionRefreshCacheInput filter)
            {
                var httpClient = _httpClientFactory.CreateClient("AppNetwork");

                // These filters mirror the WHERE clause in GetObjects (company and month equal,
                // account in the list), so cached records are selected by the same criteria as the
                // rows GetObjects re-reads.
                var explorerFilters = new List<ExplorerFilter>()
                {
                    new ExplorerFilter
                    {
                        PropertyName = "GLCo",
                        Operator = "Equal",
                        Value = filter.GLCo
                    },
                    new ExplorerFilter
                    {
                        PropertyName = "Mth",
                        Operator = "Equal",
                        Value = filter.Mth
                    },
                    new ExplorerFilter
                    {
                        PropertyName = "GLAcct",
                        Operator = "In",
                        Value = filter.GLAcct
                    }
                };
                //  This step is necessary because each target system might have a different way of classifying data types
                //  so that data can be identified back and then map to the right endpoint of the data being pulled
                var dataTypeId = await httpClient.GetProjectDataObjectId("vista/gl/2/transactions");
                // The id lookup uses the same endpoint path that TransactionRefreshCache sets as
                // its cache endpoint.
                return await _appNetworkExplorerClient.GetKeyIDsFromCacheRecords(_organizationContext.GetOrganizationId(), dataTypeId,
                    explorerFilters);
            }

            return null;
        }
    }
}
