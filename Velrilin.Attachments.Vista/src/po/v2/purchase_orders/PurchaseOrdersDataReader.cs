/*
 * Reads purchase-order records from the database as JSON objects, one company at a time. The
 * scheduled path is driven by the configured companies and an optional order-date filter; the
 * refresh path is driven by a RefreshCachePurchaseOrdersInput. Each path builds a WHERE clause on
 * the header alias and a parameter dictionary, then hands both to the shared
 * GetViewpointObjects(whereClause, parameters) overload and yields its results lazily. A helper
 * caps the header, item and line KeyIDs at their current maxima for a filter.
 * GetKeyIdsOfCachedRecordsAsync asks the AppNetwork explorer for the KeyIDs already cached under
 * equivalent filters.
 */
using Dapper;
using GnetLogger;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Core;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Vista.ExtensionMethods;
using Velrilin.Attachments.Vista.shared.refresh_cache;
using System.Runtime.CompilerServices;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.shared;

namespace Velrilin.Attachments.Vista.po.v2.purchase_orders
{
    /// <summary>
    /// Receives the single row of the max-KeyID query. Dapper matches these properties to the
    /// column aliases, and each one is nullable because MAX over no rows yields NULL.
    /// </summary>
    public class MaxKeyIdContainer
    {
        // max key ids
        public long? POHeaderKeyID { get; set; }
        public long? POItemKeyID { get; set; }
        public long? POItemLineKeyID { get; set; }
    }

    /// <summary>
    /// OrderDateFilter is parsed with DateTime.TryParse, so text that fails to parse turns the date
    /// filter off instead of raising an error.
    /// </summary>
    public class PurchaseOrdersDataReaderConfig : CacheWriterObjectConfig
    {
        public string OrderDateFilter { get; set; }
    }

    public partial class PurchaseOrdersDataReader : DataReaderBase, IRefreshCacheDataReader
    {
        /// <summary>
        /// These three optional collaborators are used only by GetKeyIdsOfCachedRecordsAsync, and
        /// only the factory is checked for null there.
        /// </summary>
        private readonly IHttpClientFactory _httpClientFactory;
        private readonly IAppNetworkExplorerClient _appNetworkExplorerClient;
        private readonly IOrganizationContext _organizationContext;
        private readonly PurchaseOrdersDataReaderConfig _config;

        public PurchaseOrdersDataReader(ViewpointSystemConfig systemConfig, ILogger logger, 
            PurchaseOrdersDataReaderConfig config, IHttpClientFactory httpClientFactory = null, 
            IAppNetworkExplorerClient appNetworkExplorerClient = null, IOrganizationContext organizationContext = null ) : base(systemConfig, logger)
        {
            _httpClientFactory = httpClientFactory;
            _appNetworkExplorerClient = appNetworkExplorerClient;
            _organizationContext = organizationContext;
            _config = config;
        }

        /// <summary>
        /// This is an iterator, so nothing is queried until enumeration, and each company's rows
        /// are streamed before the next company is queried.
        /// </summary>
        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            string orderDate = null;

            // The filter is parsed once for all companies. A null, empty or unparseable value
            // leaves orderDate null, so no date condition is added. A parsed value is rewritten as
            // yyyy-MM-dd, which drops any time of day.
            if (DateTime.TryParse(_config.OrderDateFilter, out var date))
            {
                orderDate = date.ToString("yyyy-MM-dd");
            }

            foreach (int poCo in companyConfigSquashed.Companies)
            {
                // Each company gets a fresh clause and dictionary, which keeps its parameters out
                // of the next query and keeps Dictionary.Add from meeting existing keys.
                string whereClause = " WHERE header.POCo = @POCo ";
                var parameters = new Dictionary<string, object>
                {
                    { "@POCo", poCo }
                };

                if (orderDate != null)
                {
                    // The comparison is greater or equal, so orders on the filter date itself are
                    // included.
                    whereClause += " AND header.OrderDate >= @OrderDate ";
                    parameters.Add("@OrderDate", orderDate);
                }

                foreach (JObject jObject in GetViewpointObjects(whereClause, parameters))
                {
                    yield return jObject;
                }
            }
        }

        /// <summary>
        /// Runs one query with three MAX(KeyID) subqueries: header alone, header joined to item,
        /// and header joined to item and line. All three use the same whereClause, so that clause
        /// may reference only the header alias. Each maximum that is found becomes a KeyID cap, and
        /// the caps build on each other. For example, maxima of 500, 1200 and NULL give a header
        /// clause with header.KeyID &lt;= 500, an item clause that adds item.KeyID &lt;= 1200, and
        /// a line clause identical to the item clause. With no matching rows, every returned clause
        /// equals the input.
        /// </summary>
        private static (string whereClauseHeader, string whereClauseItem, string whereClauseItemLine) AppendMaxKeyIdStatementsToWhereClause(
            string whereClause, Dictionary<string, object> parameters, SqlConnection conn)
        {
            var maxKeyIdsSql = $@"SELECT 
        (SELECT MAX(header.KeyID) FROM POHD header {whereClause}) AS POHeaderKeyID,
       (SELECT MAX(item.KeyID) FROM POHD header
                    INNER JOIN POIT item
                    ON header.POCo = item.POCo AND header.PO = item.PO
                     {whereClause}) AS POItemKeyID,    
       (SELECT MAX(line.KeyID) FROM POHD header
                    INNER JOIN POIT item
                        ON header.POCo = item.POCo AND header.PO = item.PO
                    INNER JOIN POItemLine line
                        ON item.POCo = line.POCo AND item.PO = line.PO AND item.POItem = line.POItem  
                        {whereClause}) AS POItemLineKeyID";

            // QuerySingle needs exactly one row, and the outer SELECT without FROM always returns
            // one.
            var maxKeyIds = conn.QuerySingle<MaxKeyIdContainer>(maxKeyIdsSql, parameters);

            string whereClauseHeader;
            if (maxKeyIds.POHeaderKeyID.HasValue)
            {
                whereClauseHeader = whereClause + " AND header.KeyID <= @POHeaderKeyID ";
                // The caps go into the caller's dictionary, so reusing one dictionary for a second
                // call makes Add throw on keys that already exist.
                parameters.Add("@POHeaderKeyID", maxKeyIds.POHeaderKeyID.Value);
            }
            else
            {
                whereClauseHeader = whereClause;
            }

            string whereClauseItem;
            if (maxKeyIds.POItemKeyID.HasValue)
            {
                whereClauseItem = whereClauseHeader + " AND item.KeyID <= @POItemKeyID ";
                parameters.Add("@POItemKeyID", maxKeyIds.POItemKeyID.Value);
            }
            else
            {
                whereClauseItem = whereClauseHeader;
            }

            string whereClauseItemLine;
            if (maxKeyIds.POItemLineKeyID.HasValue)
            {
                whereClauseItemLine = whereClauseItem + " AND line.KeyID <= @POItemLineKeyID ";
                parameters.Add("@POItemLineKeyID", maxKeyIds.POItemLineKeyID.Value);
            }
            else
            {
                whereClauseItemLine = whereClauseItem;
            }

            return (whereClauseHeader, whereClauseItem, whereClauseItemLine);
        }

        /// <summary>
        /// Input of any other type yields nothing. Because this is an iterator, the company check
        /// and its BusinessException happen at first enumeration, not at the call.
        /// </summary>
        public IEnumerable<JObject> GetObjects(IRefreshCacheInput refreshCacheInput)
        {
            var companies = SystemConfig.CompanyGroupConfigs.DefaultCompanies;

            if (refreshCacheInput is refresh_cache.RefreshCachePurchaseOrdersInput input)
            {
                // A POCo of -1, which is the input's default, means every default company; any
                // other value must be one of the defaults.
                if (input.POCo != -1 && !companies.Contains(input.POCo))
                {
                    throw new BusinessException($"POCo ({input.POCo}) must be in System Configuration 'Default Companies'.");
                }

                List<int> poCompanies = new List<int>();
                if (input.POCo == -1)
                {
                    //if POCo is -1, get all companies that match the refresh cache record search
                    // else add company to list
                    poCompanies.AddRange(companies);
                }
                else
                {
                    poCompanies.Add(input.POCo);
                }

                foreach (int poCo in poCompanies)
                {
                    string whereClause = " WHERE header.POCo = @POCo ";
                    var parameters = new Dictionary<string, object>
                    {
                        { "@POCo", poCo }
                    };


                    // PO and Job are skipped when null or empty, and empty is their default; JCCo
                    // is skipped only when null. Each value that is present narrows the filter for
                    // every company.
                    if (!string.IsNullOrEmpty(input.PO))
                    {
                        whereClause += " AND header.PO = @PO ";
                        parameters.Add("@PO", input.PO);
                    }

                    if (input.JCCo != null)
                    {
                        whereClause += " AND header.JCCo = @JCCo ";
                        parameters.Add("@JCCo", input.JCCo);
                    }

                    if (!string.IsNullOrEmpty(input.Job))
                    {
                        whereClause += " AND header.Job = @Job ";
                        parameters.Add("@Job", input.Job);
                    }

                    foreach (JObject jObject in GetViewpointObjects(whereClause, parameters))
                    {
                        yield return jObject;
                    }
                }
            }
        }
        /// <summary>
        /// Builds Equal filters that mirror GetObjects, except that a POCo of -1 adds no company
        /// filter instead of expanding to the default companies. Input of another type returns an
        /// empty sequence.
        /// </summary>
        public async Task<IEnumerable<int>> GetKeyIdsOfCachedRecordsAsync<T>(T input) where T : IRefreshCacheInput
        {
            if (_httpClientFactory == null)
            {
                throw new ApplicationException("Can't create AppNetwork client");
            }

            var httpClient = _httpClientFactory.CreateClient("AppNetwork");
            List<int> result = new List<int>();

            var explorerFilters = new List<Velrilin.Core.Client.ExplorerFilter>();
            if (input is refresh_cache.RefreshCachePurchaseOrdersInput refreshCacheInput)
            {
                if (refreshCacheInput.POCo != -1)
                {
                    explorerFilters.Add(new Core.Client.ExplorerFilter
                    {
                        PropertyName = "POCo",
                        Operator = "Equal",
                        Value = refreshCacheInput.POCo
                    });
                }

                if (!string.IsNullOrEmpty(refreshCacheInput.PO))
                {
                    explorerFilters.Add(new Core.Client.ExplorerFilter
                    {
                        PropertyName = "PO",
                        Operator = "Equal",
                        Value = refreshCacheInput.PO
                    });
                }

                if (refreshCacheInput.JCCo != null)
                {
                    explorerFilters.Add(new Core.Client.ExplorerFilter()
                    {
                        PropertyName = "JCCo",
                        Operator = "Equal",
                        Value = refreshCacheInput.JCCo
                    });
                }

                if (!string.IsNullOrEmpty(refreshCacheInput.Job))
                {
                    explorerFilters.Add(new Core.Client.ExplorerFilter()
                    {
                        PropertyName = "Job",
                        Operator = "Equal",
                        Value = refreshCacheInput.Job
                    });
                }

                // The organization id, the data object id resolved for the purchase_orders
                // endpoint, and the filters go to the explorer, and the KeyIDs it returns are
                // copied into result.
                result.AddRange(await _appNetworkExplorerClient.GetKeyIDsFromCacheRecords(_organizationContext.GetOrganizationId(), await httpClient.GetProjectDataObjectId("vista/po/2/purchase_orders"), explorerFilters));
                return result;
            }

            return Enumerable.Empty<int>();
        }
    }
}
