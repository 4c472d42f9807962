/*
 * Reads GL transaction rows from GLDT as JSON objects for the cache, in two modes. For a full
 * cache write, GetViewpointObjects walks every configured company and applies optional month and
 * GL account filters from the service configuration. For a targeted refresh, GetObjects takes a
 * TransactionRefreshCacheInput and queries one company, a starting month and a list of accounts.
 * GetKeyIdsOfCachedRecordsAsync asks the cache explorer which KeyIDs are already cached for that
 * input. Both query paths build a WHERE fragment plus a parameter dictionary and pass them to
 * GetTransactions, which trims trailing spaces from GLAcct.
 */
using GnetLogger;
using PriviNia.Core;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;
using System.Globalization;
using Velrilin.Attachments.Vista.shared.refresh_cache;
using Velrilin.Attachments.Vista.ExtensionMethods;
using Velrilin.Attachments.Vista.gl.v2.transactions._Model;
using Velrilin.Core;
using Velrilin.Core.Client;

namespace Velrilin.Attachments.Vista.gl.v2.transactions
{
    public class TransactionDataReader : DataReaderBase, IRefreshCacheDataReader
    {
        private readonly CacheWriterConfig _config;
        private readonly ILogger _logger;
        private readonly string _mthFilter;
        private readonly string _gLAcctsFilter;
        private readonly System.Net.Http.IHttpClientFactory _httpClientFactory;
        private readonly IAppNetworkExplorerClient _appNetworkExplorerClient;
        private readonly IOrganizationContext _organizationContext;

        public TransactionDataReader(ViewpointSystemConfig systemConfig, ILogger logger, CacheWriterConfig config, System.Net.Http.IHttpClientFactory httpClientFactory, IAppNetworkExplorerClient appNetworkExplorerClient, IOrganizationContext organizationContext) : base(systemConfig, logger)
        {
            _config = config;
            // With a null config both filters stay null and are skipped, which is how the
            // refresh-cache reader is built.
            _mthFilter = _config?.ApiConfig.transactions.MthFilter;
            _gLAcctsFilter = _config?.ApiConfig.transactions.GLAcctFilter;
            _logger = logger;
            _httpClientFactory = httpClientFactory;
            _appNetworkExplorerClient = appNetworkExplorerClient;
            _organizationContext = organizationContext;
        }

        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            // Because the method yields inside the using block, the connection stays open until
            // enumeration ends or the enumerator is disposed.
            using (SqlConnection conn = GetOpenConnection())
            {
                foreach (int com in companyConfigSquashed.Companies)
                {
                    var filterParams = new Dictionary<string, object>();
                    // Each company gets a fresh dictionary and clause, so one company's filters
                    // never carry into the next.
                    string sqlParams = "GLDT.GLCo = @GLCo";
                    filterParams.Add("@GLCo", com);

                    AddMthFilter(ref filterParams, ref sqlParams);
                    AddGLAcctsFilter(ref filterParams, ref sqlParams);

                    var gLDT = GetTransactions(conn, filterParams, sqlParams);

                    foreach (JObject dt in gLDT)
                    {
                        yield return dt;
                    }
                }
            }
        }

        private void AddMthFilter(ref Dictionary<string, object> filterParams, ref string sqlParams)
        {
            if (string.IsNullOrWhiteSpace(_mthFilter))
            {
                _logger.Info("No Mth filter provided in the service configuration. Skipping filter.");
                return;
            }

            // Only text in yyyy-MM-dd layout whose day part is 01 parses. Anything else stops the
            // whole read with an exception instead of running unfiltered.
            if (!DateTime.TryParseExact(
                _mthFilter,
                "yyyy-MM-01",
                CultureInfo.InvariantCulture,
                DateTimeStyles.None,
                out var parsedDate
            ))
            {
                _logger.Error($"The given Mth filter is not a valid DateTime: {_mthFilter}");
                throw new Exception($"The given Mth filter is not a valid DateTime: {_mthFilter}");
            }

            // The original string, not parsedDate, is bound to @Mth. The >= comparison keeps that
            // month and every later one.
            sqlParams += " AND GLDT.Mth >= @Mth";
            filterParams.Add("@Mth", _mthFilter);
            _logger.Info($"Mth filter provided in the service configuration. Filtering for {_mthFilter}.");
        }

        private void AddGLAcctsFilter(ref Dictionary<string, object> filterParams, ref string sqlParams)
        {
            if (string.IsNullOrWhiteSpace(_gLAcctsFilter))
            {
                _logger.Info("No GLAcct filter provided in the service configuration. Skipping filter.");
                return;
            }

            // Entries are not trimmed, so a space after a comma becomes part of the account value.
            // glAccts is built only for the log message.
            var glAcctList = _gLAcctsFilter.Split(',');
            var glAccts = string.Join("', '", glAcctList);

            // For "1000,2000" this appends " AND GLDT.GLAcct IN (@GLAcct0, @GLAcct1)" and binds
            // @GLAcct0 to '1000' and @GLAcct1 to '2000'.
            sqlParams += $" AND GLDT.GLAcct IN ({AddGLAcctParameters(filterParams, glAcctList)})";
            _logger.Info($"GLAcct filter provided in the service configuration. Filtering for '{glAccts}'.");
        }

        private static string AddGLAcctParameters(Dictionary<string, object> filterParams, IEnumerable<string> glAccts)
        {
            var paramNames = new List<string>();
            foreach (var glAcct in glAccts.DefaultIfEmpty(string.Empty))
            {
                var paramName = $"@GLAcct{paramNames.Count}";
                filterParams.Add(paramName, glAcct ?? string.Empty);
                paramNames.Add(paramName);
            }

            return string.Join(", ", paramNames);
        }

        private IEnumerable<JObject> GetTransactions(SqlConnection conn, Dictionary<string, object> filterParams, string sqlParams)
        {
            // Only fixed fragments and parameter names are concatenated into the SQL; all values
            // travel in filterParams.
            var selectSql = @"
                SELECT *
                FROM GLDT WITH (NOLOCK)
                WHERE " + $"{sqlParams}" + @"
                ORDER BY GLCo, Mth, GLAcct";

            return conn.QueryForJObjectWithCustomFields(selectSql, filterParams, customFunctions: new Dictionary<string, Func<JProperty, JProperty>>
            {
                {"GLAcct", ExtensionMethods.JPropertyExtensions.TrimTrailingWhiteSpace }
            });
        }

        /// <summary>
        /// Inputs of any other type yield no rows.
        /// </summary>
        public IEnumerable<JObject> GetObjects(IRefreshCacheInput input)
        {
            if (input is TransactionRefreshCacheInput filterInput)
            {
                using (SqlConnection conn = GetOpenConnection())
                {
                    // Because this is an iterator, the invalid-company exception surfaces on the
                    // first MoveNext, not when GetObjects is called.
                    if (!GetViewpointCompanyConfigurations().Companies.Any(o => o == filterInput.GLCo))
                    {
                        throw new Exception($"Invalid GLCo: {filterInput.GLCo}");
                    }

                    var filterParams = new Dictionary<string, object> { { "@GLCo", filterInput.GLCo }, { "@Mth", filterInput.Mth } };
                    var sqlParams = $@" GLDT.GLCo = @GLCo AND GLDT.Mth >= @Mth AND GLDT.GLAcct IN ({AddGLAcctParameters(filterParams, filterInput.GLAcct)})";

                    // ToList reads all matching rows before the first one is yielded.
                    var transactions = GetTransactions(conn, filterParams, sqlParams).ToList();

                    foreach (JObject prop in transactions)
                    {
                        yield return prop;
                    }
                }
            }
        }

        /// <summary>
        /// Looks up cached records matching GLCo, Mth (equal) and the GL account list. It first
        /// resolves the cache data object id for vista/gl/2/transactions through the AppNetwork
        /// client. Returns null for any other input type, so callers must allow for null.
        /// </summary>
        public async Task<IEnumerable<int>> GetKeyIdsOfCachedRecordsAsync<T>(T input) where T: IRefreshCacheInput
        {
            if (input is TransactionRefreshCacheInput transactionInput)
            {

                var anClient = _httpClientFactory.CreateClient("AppNetwork");
                var explorerFilters = new List<ExplorerFilter>
                {
                    new ExplorerFilter { PropertyName = "GLCo", Operator = "Equal", Value = transactionInput.GLCo},
                    new ExplorerFilter { PropertyName = "Mth", Operator = "Equal", Value = transactionInput.Mth},
                    new ExplorerFilter { PropertyName = "GLAcct", Operator = "In", Value = transactionInput.GLAcct}
                };

                var dataObjectId = await anClient.GetProjectDataObjectId("vista/gl/2/transactions");

                return await _appNetworkExplorerClient.GetKeyIDsFromCacheRecords(_organizationContext.GetOrganizationId(), dataObjectId, explorerFilters);
            }

            return null;
        }
    }

}
