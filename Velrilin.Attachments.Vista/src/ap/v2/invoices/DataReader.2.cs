/*
 * Reads accounts payable invoice headers (APTH) and their lines (APTL) from the Viewpoint database
 * and returns each invoice as a JObject whose lines sit in a "LineItems" array.
 * GetViewpointObjects, GetInvoice and GetObjects each build a WHERE fragment plus a matching
 * parameter dictionary, then pass both to GetInvoices. GetInvoices runs one header query and one
 * line query with that same filter and joins them in memory. GetKeyIdsOfCachedRecordsAsync does
 * not touch the database; it asks an App Network cache explorer for the KeyIDs of already cached
 * invoices that match the same kind of filters.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Dapper;
using GnetLogger;
using PriviNia.Core;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ExtensionMethods;
using Velrilin.Attachments.Vista.Helpers;
using Velrilin.Attachments.Vista.shared.refresh_cache;
using Velrilin.Attachments.Vista.ap.v2.invoices._Model;
using Velrilin.Core;
using Velrilin.Core.Client;


namespace Velrilin.Attachments.Vista.ap.v2.invoices
{
    public class DataReader : DataReaderBase, IRefreshCacheDataReader
    {
        private readonly CacheWriterConfig _config;
        private readonly ILogger _logger;
        /// <summary>
        /// Month lower bound read once from the configuration at construction; stays null when the
        /// config object itself is null, which turns the month filter off.
        /// </summary>
        private readonly string _mthFilter;
        private readonly IHttpClientFactory _httpClientFactory;
        private readonly IAppNetworkExplorerClient _appNetworkExplorerClient;
        private readonly IOrganizationContext _organizationContext;
        public DataReader(
            ViewpointSystemConfig systemConfig,
            ILogger logger,
            CacheWriterConfig config,
            IHttpClientFactory httpClientFactory,
            IAppNetworkExplorerClient appNetworkExplorerClient,
            IOrganizationContext organizationContext) 
        : base(systemConfig, logger)
        {
            _config = config;
            _logger = logger;
            _mthFilter = _config?.ApiConfig.invoices.MthFilter;
            _httpClientFactory = httpClientFactory;
            _appNetworkExplorerClient = appNetworkExplorerClient;
            _organizationContext = organizationContext;
        }

        /// <summary>
        /// Lazy iterator: the connection opens on the first MoveNext and stays open until
        /// enumeration finishes or the enumerator is disposed, so callers must enumerate fully or
        /// dispose.
        /// </summary>
        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            using (var conn = GetOpenConnection())
            {
                foreach (var apco in companyConfigSquashed.Companies)
                {
                    // A fresh dictionary and WHERE string for each company, so one company's
                    // parameters never carry into the next query.
                    var filterParams = new Dictionary<string, object>();
                    var sqlParams = "APTH.APCo = @APCo";
                    filterParams.Add("@APCo", apco);
                    // A missing filter is only logged; the company is then read across every month
                    // rather than failing the run.
                    if (string.IsNullOrWhiteSpace(_mthFilter))
                    {
                        _logger.Error("No Mth filter provided in the service configuration. Skipping filter.");
                    }
                    else
                    {
                        DateTime mthFilterDateTime;
                        // The value must be exactly the first of a month in "yyyy-MM-01" form; any
                        // other day or layout throws and stops enumeration for all remaining
                        // companies.
                        if (!DateTime.TryParseExact(_mthFilter, "yyyy-MM-01", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out mthFilterDateTime))
                        {
                            _logger.Error("The given Mth filter is not a valid DateTime: " + _mthFilter);
                            throw new Exception("The given Mth filter is not a valid DateTime: " + _mthFilter);
                        }

                        sqlParams += @" AND APTH.Mth >= @Mth";
                        // The original string is bound, not the parsed DateTime; the parse above
                        // only checks the format.
                        filterParams.Add("@Mth", _mthFilter);
                    }
                    var invoices = GetInvoices(conn, filterParams, sqlParams);
                    foreach (var invoice in invoices)
                    {
                        yield return invoice;
                    }
                }
            }
        }

        /// <summary>
        /// Fetches one invoice by its full key of company, month and transaction number; returns
        /// null when no header matches, because FirstOrDefault yields null on an empty sequence.
        /// </summary>
        public JObject GetInvoice(int APCo, string Mth, int APTrans)
        {
            using (var conn = GetOpenConnection())
            {
                // All three key columns are required, so at most one header row matches.
                var sqlParams = "APTH.APCo = @APCo AND APTH.Mth = @Mth AND APTH.APTrans = @APTrans";
                var filterParms = new Dictionary<string, object>()
                {
                    { "@APCo", APCo },
                    { "@Mth", Mth },
                    { "@APTrans", APTrans }
                };
                
                return GetInvoices(conn, filterParms, sqlParams).FirstOrDefault();
            }
        }

        /// <summary>
        /// Both queries share the same filter text, which must refer to columns through the APTH
        /// alias, since the header query reads APTH directly and the line query joins APTL to APTH.
        /// </summary>
        private IEnumerable<JObject> GetInvoices(SqlConnection conn, Dictionary<string, object> filterParams, string sqlParams)
        {
            var invoiceApthRecords = GetInvoiceRecords(conn, filterParams, sqlParams);
            var aptlRecords = GetLinesRecords(conn, filterParams, sqlParams);

            IEnumerable<JObject> invoiceRecords = invoiceApthRecords;
            // Each header gets a "LineItems" property holding every line whose APCo, Mth and
            // APTrans equal its own; for example, header (1, M, 42) collects lines (1, M, 42, 1)
            // and (1, M, 42, 2).
            invoiceRecords = JoinParentAndChildren(invoiceRecords, new ChildForJoin()
            {
                ParentPropertyNameToCreate = "LineItems",
                Child = aptlRecords,
                Match = (p, c) =>
                {
                    // DeepEquals compares token type as well as value, so the key columns must
                    // come back with the same JSON types from both queries for lines to attach.
                    return JToken.DeepEquals(p["APCo"], c["APCo"]) &&
                           JToken.DeepEquals(p["Mth"], c["Mth"]) &&
                           JToken.DeepEquals(p["APTrans"], c["APTrans"]);
                },
                ChildPropertiesToRemove = new List<string>()
                {
                   "APCo",
                   "Mth",
                   "APTrans"
                }
            });

            return invoiceRecords;
        }

        /// <summary>
        /// Returns every APTL column for lines whose header matches the filter, ordered so the
        /// lines of one invoice come together in APLine order.
        /// </summary>
        private static IEnumerable<JObject> GetLinesRecords(SqlConnection conn, Dictionary<string, object> filterParams, string sqlParams)
        {
            var invoiceLines = conn.QueryForJObjectWithCustomFields($@"
                                SELECT APTL.*
                                FROM APTH WITH (NOLOCK)
                                INNER JOIN APTL WITH (NOLOCK)
                                ON APTH.APCo = APTL.APCo AND APTH.Mth = APTL.Mth AND APTH.APTrans = APTL.APTrans
                                WHERE {sqlParams} 
                                ORDER BY APTH.APCo, APTH.Mth, APTH.APTrans, APTL.APLine
                                ", filterParams, null, new List<JProperty>()
            {
                new JProperty("SMTaxLiability", "0")
            }, new Dictionary<string, Func<JProperty, JProperty>>()
            {
                { "PO" , JPropertyExtensions.TrimTrailingWhiteSpace},
                { "SL" , JPropertyExtensions.TrimTrailingWhiteSpace},
                { "Job" , JPropertyExtensions.TrimTrailingWhiteSpace},
                { "Phase" , JPropertyExtensions.TrimTrailingWhiteSpace},
                { "WO" , JPropertyExtensions.TrimTrailingWhiteSpace},
                { "Equip" , JPropertyExtensions.TrimTrailingWhiteSpace},
                { "CostCode" , JPropertyExtensions.TrimTrailingWhiteSpace},
                { "CompType" , JPropertyExtensions.TrimTrailingWhiteSpace},
                { "Component" , JPropertyExtensions.TrimTrailingWhiteSpace},
                { "GLAcct" , JPropertyExtensions.TrimTrailingWhiteSpace},
                { "Loc" , JPropertyExtensions.TrimTrailingWhiteSpace},
                { "Material" , JPropertyExtensions.TrimTrailingWhiteSpace},
                { "UM" , JPropertyExtensions.TrimTrailingWhiteSpace},
                { "TaxCode" , JPropertyExtensions.TrimTrailingWhiteSpace},
                { "Receiver#" , JPropertyExtensions.TrimTrailingWhiteSpace},
                { "SMStandardItem" , JPropertyExtensions.TrimTrailingWhiteSpace},
                { "ATOCategory" , JPropertyExtensions.TrimTrailingWhiteSpace},
                { "SMPhase" , JPropertyExtensions.TrimTrailingWhiteSpace},}, 
                commandTimeout: 60);
            return invoiceLines;
        }

        /// <summary>
        /// Selects an explicit list of APTH columns, so a column added to the table does not appear
        /// in the output until it is listed here.
        /// </summary>
        private static IEnumerable<JObject> GetInvoiceRecords(SqlConnection conn, Dictionary<string, object> filterParams, string sqlParams)
        {
            var invoiceRecords = conn.QueryForJObjectWithCustomFields($@"
                            SELECT 
                                [APCo]
                                ,[Mth]
                                ,[APTrans]
                                ,[VendorGroup]
                                ,[Vendor]
                                ,[InvId]
                                ,[APRef]
                                ,[Description]
                                ,[InvDate]
                                ,[DiscDate]
                                ,[DueDate]
                                ,[InvTotal]
                                ,[HoldCode]
                                ,[PayControl]
                                ,[PayMethod]
                                ,[CMCo]
                                ,[CMAcct]
                                ,[PrePaidYN]
                                ,[PrePaidMth]
                                ,[PrePaidDate]
                                ,[PrePaidChk]
                                ,[PrePaidSeq]
                                ,[PrePaidProcYN]
                                ,[V1099YN]
                                ,[V1099Type]
                                ,[V1099Box]
                                ,[PayOverrideYN]
                                ,[PayName]
                                ,[PayAddress]
                                ,[PayCity]
                                ,[PayState]
                                ,[PayZip]
                                ,[OpenYN]
                                ,[InUseMth]
                                ,[InUseBatchId]
                                ,[BatchId]
                                ,[Purge]
                                ,[InPayControl]
                                ,[PayAddInfo]
                                ,[DocName]
                                ,[AddendaTypeId]
                                ,[PRCo]
                                ,[Employee]
                                ,[DLcode]
                                ,[TaxFormCode]
                                ,[TaxPeriodEndDate]
                                ,[AmountType]
                                ,[Amount]
                                ,[AmtType2]
                                ,[Amount2]
                                ,[AmtType3]
                                ,[Amount3]
                                ,[SeparatePayYN]
                                ,[ChkRev]
                                ,[Notes]
                                ,[UniqueAttchID]
                                ,[AddressSeq]
                                ,[KeyID]
                                ,[PayCountry]
                                ,[SLKeyID]
                                ,[PrePaidEFTSeq]
                            FROM APTH WITH (NOLOCK) WHERE {sqlParams} 
                            ORDER BY APCo, Mth, APTrans
                            ", filterParams, null, null, new Dictionary<string, Func<JProperty, JProperty>>()
            {
                { "APRef" , JPropertyExtensions.TrimTrailingWhiteSpace},
                { "HoldCode" , JPropertyExtensions.TrimTrailingWhiteSpace},
                { "PrePaidChk" , JPropertyExtensions.TrimTrailingWhiteSpace},
                { "PayState" , JPropertyExtensions.TrimTrailingWhiteSpace},
                { "DocName" , JPropertyExtensions.TrimTrailingWhiteSpace},
                { "TaxFormCode" , JPropertyExtensions.TrimTrailingWhiteSpace},
            }, commandTimeout: 60); 
            return invoiceRecords;
        }

        /// <summary>
        /// Refresh path: any input other than RefreshCacheInvoiceInput yields an empty sequence.
        /// </summary>
        public IEnumerable<JObject> GetObjects(IRefreshCacheInput input)
        {
            if (input is RefreshCacheInvoiceInput filterInput)
            {
                using (var conn = GetOpenConnection())
                {
                    // Because this is an iterator, both the configuration lookup and the APCo
                    // check below run only once enumeration starts.
                    var configuredCompanies = GetViewpointCompanyConfigurations().Companies;
                    IEnumerable<int> vistaCompanies;
                    if (filterInput.APCo.HasValue)
                    {
                        // A requested company outside the configured list throws instead of
                        // quietly returning nothing.
                        if (!configuredCompanies.Any(o => o == filterInput.APCo.Value))
                            throw new Exception($"Invalid APCo: {filterInput.APCo.Value}");
                        vistaCompanies = new List<int> { filterInput.APCo.Value };
                    }
                    else
                    {
                        // With no APCo given, every configured company is read, one query pair per
                        // company.
                        vistaCompanies = configuredCompanies;
                    }
                    foreach (var apco in vistaCompanies)
                    {
                        var filterParams = new Dictionary<string, object>();
                        // The fragment has spaces on both sides so that each appended " AND ..."
                        // clause joins onto it cleanly.
                        StringBuilder sqlParams = new StringBuilder(" APTH.APCo = @APCo ");
                        filterParams.Add("@APCo", apco);
                        // Vendor and APRef narrow the result only when supplied; an empty APRef is
                        // treated the same as a missing one.
                        if (filterInput.Vendor.HasValue)
                        {
                            sqlParams.Append(" AND APTH.Vendor = @Vendor ");
                            filterParams.Add("@Vendor", filterInput.Vendor.Value);
                        }

                        if (!string.IsNullOrEmpty(filterInput.APRef))
                        {
                            sqlParams.Append(" AND APTH.APRef = @APRef ");
                            filterParams.Add("@APRef", filterInput.APRef);
                        }
                        // ToList finishes both queries and the join for this company before any
                        // invoice is yielded.
                        var invoices = GetInvoices(conn, filterParams, sqlParams.ToString()).ToList();
                        foreach (var invoice in invoices)
                        {
                            yield return invoice;
                        }
                    }
                }
                yield break;
            }
            else
            {
                yield break;
            }
        }

        /// <summary>
        /// Collects the KeyIDs of cached invoice records that match the input filters, one explorer
        /// query per company; returns null, not an empty list, for any other input type.
        /// </summary>
        public async Task<IEnumerable<int>> GetKeyIdsOfCachedRecordsAsync<T>(T input) where T : IRefreshCacheInput
        {
            if (input is RefreshCacheInvoiceInput filterInput)
            {
                var result = new List<int>();
                var appNetworkClient = _httpClientFactory.CreateClient("AppNetwork");
                // A supplied APCo is used as given; it is not checked against the configured
                // companies the way GetObjects checks it.
                var configuredCompanies = !filterInput.APCo.HasValue ? GetViewpointCompanyConfigurations().Companies.ToList() : new List<int> {filterInput.APCo.Value};
                foreach (var apco in configuredCompanies)
                {
                    // The filters mirror the SQL filters used in GetObjects: APCo always, then
                    // Vendor and APRef only when they are present.
                    var explorerFilters = new List<ExplorerFilter>()
                    {
                        new ExplorerFilter()
                        {
                            PropertyName = "APCo",
                            Operator = "Equal",
                            Value = apco
                        }
                    };
                    if (filterInput.Vendor.HasValue)
                    {
                        explorerFilters.Add(new ExplorerFilter()
                        {
                            PropertyName = "Vendor",
                            Operator = "Equal",
                            Value = filterInput.Vendor
                        });
                    }
                    if (!string.IsNullOrEmpty(filterInput.APRef))
                    {
                        explorerFilters.Add(new ExplorerFilter()
                        {
                            PropertyName = "APRef",
                            Operator = "Equal",
                            Value = filterInput.APRef
                        });
                    }
                    var dataResourceName = "vista/ap/2/invoices";
                    // The resource name is resolved to a data object id through the "AppNetwork"
                    // client; this lookup runs again for each company.
                    var dataObjectId = await appNetworkClient.GetProjectDataObjectId(dataResourceName);
                    // The query is scoped to the current organization, and the KeyIDs from every
                    // company are appended into one list.
                    var records = await _appNetworkExplorerClient.GetKeyIDsFromCacheRecords(_organizationContext.GetOrganizationId(), dataObjectId,explorerFilters);
                    result.AddRange(records);
                }

                return result;
            }
            else
            {
                return null;
            }
        }
    }
}
