/*
 * Reads AP invoice line detail rows from the APTD table as JObjects for cache writing and cache
 * refresh. GetViewpointObjects returns every line for each configured company, limited to months
 * on or after a configured Mth filter when one is set. GetObjects returns lines whose APTH invoice
 * header matches a refresh request's company, vendor and APRef. GetKeyIdsOfCachedRecordsAsync goes
 * the other way: it takes the invoices in InvoiceData and asks the App Network explorer for the
 * key IDs of cached line records that belong to them. Both query methods are lazy iterators that
 * keep one connection open while they are enumerated.
 */
using Velrilin.Attachments.Vista.shared.refresh_cache;
using Velrilin.Attachments.Vista.ap.v2.invoices._Model;
using Velrilin.Core.Client;
using GnetLogger;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Dapper;
using System.Diagnostics.CodeAnalysis;
using System.Data.SqlClient;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.CacheWriter;
using static Velrilin.Attachments.Vista.ExtensionMethods.AppNetworkClientExtesions;
using static Velrilin.Attachments.Vista.ExtensionMethods.AppNetworkExplorerClientExtensions;
using Velrilin.Attachments.Vista.ExtensionMethods;
using Velrilin.Core;

namespace Velrilin.Attachments.Vista.ap.v2.invoice_line_details
{
    public class DataReader : DataReaderBase, IRefreshCacheDataReader
    {
        private readonly CacheWriterConfig _config;
        private readonly ILogger _logger;
        private readonly string _mthFilter;
        private readonly System.Net.Http.IHttpClientFactory _httpClientFactory;
        private readonly IAppNetworkExplorerClient _appNetworkExplorerClient;
        private readonly PriviNia.Core.IOrganizationContext _organizationContext;

        /// <summary>
        /// Used only by GetKeyIdsOfCachedRecordsAsync; each record needs APCo, Mth and APTrans, and
        /// a null value makes GroupBy throw ArgumentNullException.
        /// </summary>
        public IEnumerable<JObject> InvoiceData { get; set; }

        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger, CacheWriterConfig config, 
            System.Net.Http.IHttpClientFactory httpClientFactory, IAppNetworkExplorerClient appNetworkExplorerClient, PriviNia.Core.IOrganizationContext organizationContext) : base(systemConfig, logger)
        {
            _config = config;
            _logger = logger;
            // The ?. guards only a null config. RefreshCacheInvoiceLineDetails passes null, which
            // leaves _mthFilter null, while a non-null config with a null ApiConfig would throw
            // NullReferenceException.
            _mthFilter = _config?.ApiConfig.invoices.MthFilter;
            _httpClientFactory = httpClientFactory;
            _appNetworkExplorerClient = appNetworkExplorerClient;
            _organizationContext = organizationContext;
        }

        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            // Because this is an iterator, the connection opens on the first MoveNext and closes
            // when enumeration finishes or the enumerator is disposed.
            using var conn = GetOpenConnection();
            foreach (var Co in companyConfigSquashed.Companies)
            {
                var parameters = new Dictionary<string, object>();
                var whereClause = "APCo = @APCo";
                parameters.Add("@APCo", Co);

                // A missing filter is logged as an error but does not stop the read, and every
                // month for the company is returned. The check runs once per company, so the
                // message repeats for each one.
                if (string.IsNullOrWhiteSpace(_mthFilter))
                {
                    _logger.Error("No Mth filter provided in the service configuration. Skipping filter.");
                }
                else
                {
                    // The format has a literal 01 day, so only first-of-month values parse; any
                    // other day or layout throws and stops the whole read.
                    if (!DateTime.TryParseExact(_mthFilter, "yyyy-MM-01", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out DateTime filterDate))
                    {
                        _logger.Error($"The given Mth filter is not a valid DateTime: {_mthFilter}");
                        throw new Exception($"The given Mth filter is not a valid DateTime: {_mthFilter}");
                    }

                    whereClause = $"{whereClause} AND Mth >= @Mth";
                    // The filter text itself is bound here, not filterDate; the parse above serves
                    // only as a format check.
                    parameters.Add("@Mth", _mthFilter);
                }

                // Only the fixed fragments built above are interpolated into the SQL, while the
                // company and month arrive as parameters. Rows come ordered by the APTD key
                // columns, and each listed column goes through TrimRightIfString as its row is
                // converted.
                var results = conn.QueryForJObjectWithCustomFields($@"
                        SELECT * FROM APTD WITH(NOLOCK) WHERE {whereClause} 
                        ORDER BY APCo, Mth, APTrans, APLine, APSeq", parameters, propertyOperations: new Dictionary<string, Func<JProperty, JProperty>>
                        {
                            { "Amount", DbConnectionExtensions.TrimRightIfString },
                            { "DiscOffer", DbConnectionExtensions.TrimRightIfString },
                            { "DiscTaken", DbConnectionExtensions.TrimRightIfString },
                            { "DueDate", DbConnectionExtensions.TrimRightIfString },
                            { "PaidMth", DbConnectionExtensions.TrimRightIfString },
                            { "PaidDate", DbConnectionExtensions.TrimRightIfString },
                            { "PayMethod", DbConnectionExtensions.TrimRightIfString },
                            { "CMRef", DbConnectionExtensions.TrimRightIfString },
                            { "GSTtaxAmt", DbConnectionExtensions.TrimRightIfString },
                            { "TotTaxAmount", DbConnectionExtensions.TrimRightIfString },
                            { "OldGSTtaxAmt", DbConnectionExtensions.TrimRightIfString },
                            { "ExpenseGST", DbConnectionExtensions.TrimRightIfString },
                            { "AuditYN", DbConnectionExtensions.TrimRightIfString },
                            { "PSTtaxAmt", DbConnectionExtensions.TrimRightIfString },
                            { "OldPSTtaxAmt", DbConnectionExtensions.TrimRightIfString },
                            { "ReleaseDate", DbConnectionExtensions.TrimRightIfString },
                            { "ReleaseBatchMonth", DbConnectionExtensions.TrimRightIfString }
                        });
                // Rows are yielded one at a time, so the caller sees the first company's lines
                // before the next company is queried.
                foreach (var result in results)
                {
                    yield return result;
                }
            }

        }

        /// <summary>
        /// Serves the refresh path by returning APTD lines joined to their APTH header and filtered
        /// on the header's company, vendor and APRef; no Mth filter applies here.
        /// </summary>
        public IEnumerable<JObject> GetObjects(IRefreshCacheInput input)
        {
            var filterInput = input as RefreshCacheInvoiceInput;
            // For any other input type the iterator just ends, yielding an empty sequence.
            if (filterInput != null)
            {
                using var conn = GetOpenConnection();
                // Without an APCo, every company in the Viewpoint configuration is searched. For
                // example, with APCo unset, Vendor set and APRef empty, each configured company is
                // searched for that vendor's invoice lines.
                var viewpointComps = filterInput.APCo.HasValue ? new int[] { filterInput.APCo.Value } : GetViewpointCompanyConfigurations().Companies;

                foreach (var Co in viewpointComps)
                {
                    var parameters = new Dictionary<string, object>();
                    var whereClause = new StringBuilder(" APTH.APCo = @APCo ");
                    parameters.Add("@APCo", Co);

                    if (filterInput.Vendor.HasValue)
                    {
                        whereClause.Append(" AND APTH.Vendor = @Vendor ");
                        parameters.Add("@Vendor", filterInput.Vendor.Value);
                    }

                    // A null or empty APRef adds no condition, while Vendor is tested only for
                    // presence, so a vendor value of 0 is still applied.
                    if (!string.IsNullOrEmpty(filterInput.APRef))
                    {
                        whereClause.Append(" AND APTH.APRef = @APRef");
                        parameters.Add("@APRef", filterInput.APRef);
                    }

                    // The join on APCo, Mth and APTrans keeps only line rows whose header matched,
                    // and only APTD columns are returned, converted the same way as in
                    // GetViewpointObjects.
                    var results = conn.QueryForJObjectWithCustomFields($@"
                            SELECT 
                                APTD.* 
                            FROM 
                                APTH WITH(NOLOCK) 
                                JOIN APTD WITH(NOLOCK) ON
                                    APTH.APCo = APTD.APCo AND
                                    APTH.Mth = APTD.Mth AND
                                    APTH.APTrans = APTD.APTrans 
                            WHERE 
                                {whereClause} 
                            ORDER BY 
                                APCo, 
                                Mth, 
                                APTrans, 
                                APLine, 
                                APSeq"
                                , parameters, propertyOperations: new Dictionary<string, Func<JProperty, JProperty>>
                        {
                            { "Amount", DbConnectionExtensions.TrimRightIfString },
                            { "DiscOffer", DbConnectionExtensions.TrimRightIfString },
                            { "DiscTaken", DbConnectionExtensions.TrimRightIfString },
                            { "DueDate", DbConnectionExtensions.TrimRightIfString },
                            { "PaidMth", DbConnectionExtensions.TrimRightIfString },
                            { "PaidDate", DbConnectionExtensions.TrimRightIfString },
                            { "PayMethod", DbConnectionExtensions.TrimRightIfString },
                            { "CMRef", DbConnectionExtensions.TrimRightIfString },
                            { "GSTtaxAmt", DbConnectionExtensions.TrimRightIfString },
                            { "TotTaxAmount", DbConnectionExtensions.TrimRightIfString },
                            { "OldGSTtaxAmt", DbConnectionExtensions.TrimRightIfString },
                            { "ExpenseGST", DbConnectionExtensions.TrimRightIfString },
                            { "AuditYN", DbConnectionExtensions.TrimRightIfString },
                            { "PSTtaxAmt", DbConnectionExtensions.TrimRightIfString },
                            { "OldPSTtaxAmt", DbConnectionExtensions.TrimRightIfString },
                            { "ReleaseDate", DbConnectionExtensions.TrimRightIfString },
                            { "ReleaseBatchMonth", DbConnectionExtensions.TrimRightIfString }
                        });
                    foreach (var result in results)
                    {
                        yield return result;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the cache key IDs of line records that belong to the invoices in InvoiceData, or
        /// null when the input is not a RefreshCacheInvoiceInput.
        /// </summary>
        public async Task<IEnumerable<int>> GetKeyIdsOfCachedRecordsAsync<T>(T input) where T : IRefreshCacheInput
        {
            if (input is RefreshCacheInvoiceInput)
            {
                var cachedIds = new List<int>();
                var appNetworkClient = _httpClientFactory.CreateClient("AppNetwork");

                // Group invoice data by Co and Mth
                var grouped = InvoiceData.GroupBy(o => JsonConvert.SerializeObject(new
                {
                    Co = o["APCo"].Value<int>(),
                    Mth = o["Mth"].Value<string>()
                }));

                // Each distinct APCo and Mth pair gets one explorer query. The group key is the
                // serialized JSON text of the pair, so records fall together only when their Mth
                // strings match exactly. For example, three invoices, two with APCo 1 and the same
                // Mth and one with APCo 2, form two groups, and the first sends an APTrans In
                // filter with two values.
                foreach (var group in grouped)
                {
                    // Get APTrans values from current group
                    var apTransIds = group
                        .Select(o => o["APTrans"].Value<int>())
                        .ToList();

                    // Build explorer filters
                    var explorerFilters = new List<ExplorerFilter>
                    {
                        new ()
                        {
                            // APCo and Mth are taken from the group's first record, which matches
                            // every other record in the group by the way the groups were formed;
                            // Mth is parsed from text to a DateTime.
                            PropertyName = "APCo",
                            Operator = "Equal",
                            Value = group.First()["APCo"].Value<int>()
                        },
                        new ()
                        {
                            PropertyName = "Mth",
                            Operator = "Equal",
                            Value = DateTime.Parse(group.First()["Mth"].Value<string>())
                        },
                        new ()
                        {
                            PropertyName = "APTrans",
                            Operator = "In",
                            Value = apTransIds
                        }
                    };

                    // Retrieve cached record IDs using the APTrans values
                    var projectDataObjectId = await appNetworkClient
                        .GetProjectDataObjectId( "vista/ap/2/invoice_line_details");

                    // The IDs from every group are appended to one list in group order, so an
                    // empty InvoiceData gives an empty list rather than null.
                    cachedIds.AddRange(
                        await _appNetworkExplorerClient
                        .GetKeyIDsFromCacheRecords(_organizationContext.GetOrganizationId(), projectDataObjectId, explorerFilters)
                    );
                }
                return cachedIds;
            }
            // Callers get null rather than an empty list for any other input type.
            return null;
        }
    }
}
