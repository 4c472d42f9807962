/*
 * Reads accounts payable invoice headers from the APTH table and their lines from APTL over one
 * open SQL connection, filtered by company and optionally by month, vendor or reference. It nests
 * each header's lines under a LineItems property. GetViewpointObjects feeds the company-by-company
 * read, GetInvoice fetches one invoice by its three-part key, and GetObjects serves cache refresh
 * requests. All three build a WHERE fragment plus a parameter dictionary and hand both to
 * GetInvoices. GetKeyIdsOfCachedRecordsAsync turns the same refresh filters into explorer filters
 * and asks the cache service for the KeyIDs of matching cached records, once per company.
 */
using Dapper;
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.ExtensionMethods;
using Velrilin.Attachments.Vista.shared.refresh_cache;
using Velrilin.Core;
using PriviNia.Core;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Velrilin.Core.Client;
using Velrilin.Attachments.Vista.ap.v2.invoices._Model;


namespace Velrilin.Attachments.Vista.ap.v2.invoices
{
    /// <summary>
    /// Serves both the company-by-company read and refresh-cache requests from the same pair of
    /// invoice queries.
    /// </summary>
    public class DataReader : DataReaderBase, IRefreshCacheDataReader
    {
        /// <summary>
        /// Supplies the lookback start period and the MthFilter text that bound the
        /// company-by-company read.
        /// </summary>
        private readonly DataReaderConfig _config;
        private readonly ILogger _logger;
        /// <summary>
        /// Creates the named AppNetwork client used to look up the cache's project data object id.
        /// </summary>
        private readonly IHttpClientFactory _httpClientFactory;
        /// <summary>
        /// Returns the KeyIDs of cached records that match a list of explorer filters.
        /// </summary>
        private readonly IAppNetworkExplorerClient _appNetworkExplorerClient;
        /// <summary>
        /// Gives the organization id that each cache lookup is scoped to.
        /// </summary>
        private readonly IOrganizationContext _organizationContext;

        public DataReader(
            ViewpointSystemConfig systemConfig,
            ILogger logger,
            DataReaderConfig config,
            IHttpClientFactory httpClientFactory,
            IAppNetworkExplorerClient appNetworkExplorerClient,
            IOrganizationContext organizationContext
        ) : base(systemConfig, logger)
        {
            _config = config;
            _logger = logger;
            _httpClientFactory = httpClientFactory;
            _appNetworkExplorerClient = appNetworkExplorerClient;
            _organizationContext = organizationContext;
        }

        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            using (var conn = GetOpenConnection())
            {
                foreach (var APCo in companyConfigSquashed.Companies)
                {
                    // Parameters and filter are rebuilt for each company, so the month bound is
                    // never added twice.
                    var parameters = new Dictionary<string, object>();
                    var filter = "APTH.APCo = @APCo";
                    parameters.Add("@APCo", APCo);
                    // Checked first; MthFilter is only read when this returns no date.
                    var lookbackStartPeriod = _config.GetLookbackStartPeriod();
                    if (lookbackStartPeriod is DateTime lookbackDate)
                    {
                        filter += " AND APTH.Mth >= @Mth";
                        parameters.Add("@Mth", lookbackDate);
                    }
                    else if (string.IsNullOrWhiteSpace(_config.MthFilter))
                    {
                        // Logged as an error, but the read goes on with only the company filter.
                        _logger.Error("No Mth filter provided in the service configuration. Skipping filter.");
                    }
                    else
                    {
                        // The exact format requires the day part to be the literal 01. Any other
                        // day fails, and the exception stops the whole read.
                        if (!DateTime.TryParseExact(_config.MthFilter, "yyyy-MM-01", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime output))
                        {
                            _logger.Error($"The given Mth filter is not a valid DateTime: {_config.MthFilter}");
                            throw new Exception($"The given Mth filter is not a valid DateTime: {_config.MthFilter}");
                        }
                        filter += " AND APTH.Mth >= @Mth";
                        parameters.Add("@Mth", _config.MthFilter);
                    }
                    // Records are passed on one at a time. The connection is disposed only after
                    // the last company's records are consumed.
                    foreach (var invoiceRecord in GetInvoices(conn, parameters, filter))
                    {
                        yield return invoiceRecord;
                    }
                }
            }
        }

        /// <summary>
        /// Looks up one invoice by company, month and transaction number. Returns null when no
        /// header matches, because FirstOrDefault over an empty result gives null.
        /// </summary>
        public JObject? GetInvoice(int APCo, string Mth, int APTrans)
        {
            using (var conn = GetOpenConnection())
            {
                var sqlParams = "APTH.APCo = @APCo AND APTH.Mth = @Mth AND APTH.APTrans = @APTrans";
                var parameters = new Dictionary<string, object>()
                {
                    { "@APCo", APCo },
                    { "@Mth", Mth },
                    { "@APTrans", APTrans },
                };
                return GetInvoices(conn, parameters, sqlParams).FirstOrDefault();
            }
        }

        /// <summary>
        /// Runs a header query and a line query with the same WHERE fragment and parameters, then
        /// nests each line under its header as LineItems. The fragment may refer only to APTH
        /// columns, because both queries name that table APTH.
        /// </summary>
        private IEnumerable<JObject> GetInvoices(SqlConnection conn, Dictionary<string, object> filterParams, string sqlParams)
        {
            var invoiceRecords = GetInvoiceRecords(conn, filterParams, sqlParams);
            var lineRecords = GetLinesRecords(conn, filterParams, sqlParams);
            return JoinParentAndChildren(
                invoiceRecords,
                new ChildForJoin()
                {
                    ParentPropertyNameToCreate = "LineItems",
                    Child = lineRecords,
                    Match = (JObject p, JObject c) =>
                    {
                        // A line belongs to a header when APCo, Mth and APTrans are all equal as
                        // JSON tokens. These key columns are then listed for removal from each
                        // nested line, since the header already carries them.
                        return JToken.DeepEquals(p["APCo"], c["APCo"]) && JToken.DeepEquals(p["Mth"], c["Mth"]) && JToken.DeepEquals(p["APTrans"], c["APTrans"]);
                    },
                    ChildPropertiesToRemove = new List<string> { "APCo", "Mth", "APTrans" }
                }
            );
        }

        /// <summary>
        /// Selects all APTL columns for lines whose header matches the filter; the inner join is
        /// what lets a header-based filter apply to lines. Ordering by the header key and APLine
        /// keeps each invoice's lines together and in line order. NOLOCK reads without shared
        /// locks, so rows from uncommitted transactions can appear. Trailing whitespace is trimmed
        /// from the listed code columns, and an SMTaxLiability property with value "0" is passed in
        /// the custom-field list.
        /// </summary>
        private static IEnumerable<JObject> GetLinesRecords(SqlConnection conn, Dictionary<string, object> filterParams, string sqlParams)
        {
            return conn.QueryForJObjectWithCustomFields(@"
                                SELECT APTL.*
                                FROM APTH WITH (NOLOCK)
                                INNER JOIN APTL WITH (NOLOCK)
                                ON APTH.APCo = APTL.APCo AND APTH.Mth = APTL.Mth AND APTH.APTrans = APTL.APTrans
                                WHERE " + sqlParams + @" 
                                ORDER BY APTH.APCo, APTH.Mth, APTH.APTrans, APTL.APLine
                                ", filterParams, null, new List<JProperty>()
                                {
                                    new JProperty("SMTaxLiability", "0")
                                }, new Dictionary<string, Func<JProperty, JProperty>>()
                                {
                                    { "PO", JPropertyExtensions.TrimTrailingWhiteSpace },
                                    { "SL", JPropertyExtensions.TrimTrailingWhiteSpace },
                                    { "Job", JPropertyExtensions.TrimTrailingWhiteSpace },
                                    { "Phase", JPropertyExtensions.TrimTrailingWhiteSpace },
                                    { "WO", JPropertyExtensions.TrimTrailingWhiteSpace },
                                    { "Equip", JPropertyExtensions.TrimTrailingWhiteSpace },
                                    { "CostCode", JPropertyExtensions.TrimTrailingWhiteSpace },
                                    { "CompType", JPropertyExtensions.TrimTrailingWhiteSpace },
                                    { "Component", JPropertyExtensions.TrimTrailingWhiteSpace },
                                    { "GLAcct", JPropertyExtensions.TrimTrailingWhiteSpace },
                                    { "Loc", JPropertyExtensions.TrimTrailingWhiteSpace },
                                    { "Material", JPropertyExtensions.TrimTrailingWhiteSpace },
                                    { "UM", JPropertyExtensions.TrimTrailingWhiteSpace },
                                    { "TaxCode", JPropertyExtensions.TrimTrailingWhiteSpace },
                                    { "Receiver#", JPropertyExtensions.TrimTrailingWhiteSpace },
                                    { "SMStandardItem", JPropertyExtensions.TrimTrailingWhiteSpace },
                                    { "ATOCategory", JPropertyExtensions.TrimTrailingWhiteSpace },
                                    { "SMPhase", JPropertyExtensions.TrimTrailingWhiteSpace }
                                });
        }

        /// <summary>
        /// Selects an explicit column list from APTH, ordered by the same key as the lines query.
        /// It trims trailing whitespace from six text columns such as APRef and HoldCode.
        /// </summary>
        private static IEnumerable<JObject> GetInvoiceRecords(SqlConnection conn, Dictionary<string, object> filterParams, string sqlParams)
        {
            return conn.QueryForJObjectWithCustomFields(@"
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
                            FROM APTH WITH (NOLOCK) WHERE " + sqlParams + @" 
                            ORDER BY APCo, Mth, APTrans
                            ", filterParams, null, null, new Dictionary<string, Func<JProperty, JProperty>>()
                            {
                                { "APRef", JPropertyExtensions.TrimTrailingWhiteSpace },
                                { "HoldCode", JPropertyExtensions.TrimTrailingWhiteSpace },
                                { "PrePaidChk", JPropertyExtensions.TrimTrailingWhiteSpace },
                                { "PayState", JPropertyExtensions.TrimTrailingWhiteSpace },
                                { "DocName", JPropertyExtensions.TrimTrailingWhiteSpace },
                                { "TaxFormCode", JPropertyExtensions.TrimTrailingWhiteSpace }
                            });
        }

        /// <summary>
        /// Only a RefreshCacheInvoiceInput produces results; any other input yields nothing. A
        /// given APCo must be one of the configured companies, or an exception is thrown; without
        /// one, every configured company is read.
        /// </summary>
        public IEnumerable<JObject> GetObjects(IRefreshCacheInput input)
        {
            var filterInput = input as RefreshCacheInvoiceInput;
            if (filterInput is not null)
            {
                using (var conn = GetOpenConnection())
                {
                    var viewpointCompanyConfigurations = GetViewpointCompanyConfigurations();

                    IEnumerable<int> companies;
                    if (filterInput.APCo.HasValue)
                    {
                        if (!viewpointCompanyConfigurations.Companies.Any(o => o == filterInput.APCo.Value))
                        {
                            throw new Exception($"Invalid APCo: {filterInput.APCo.Value}");
                        }
                        companies = new List<int> { filterInput.APCo.Value };
                    }
                    else
                    {
                        companies = viewpointCompanyConfigurations.Companies;
                    }

                    foreach (var APCo in companies)
                    {
                        var parameters = new Dictionary<string, object>();

                        // Example: with Vendor 500 and an APRef set, the fragment becomes '
                        // APTH.APCo = @APCo  AND APTH.Vendor = @Vendor  AND APTH.APRef = @APRef '.
                        // The values are bound only through parameters.
                        var filter = new StringBuilder(" APTH.APCo = @APCo ");
                        parameters.Add("@APCo", APCo);

                        if (filterInput.Vendor.HasValue)
                        {
                            filter.Append(" AND APTH.Vendor = @Vendor ");
                            parameters.Add("@Vendor", filterInput.Vendor.Value);
                        }

                        // An empty APRef counts as absent, not as a filter for empty references.
                        if (!string.IsNullOrEmpty(filterInput.APRef))
                        {
                            filter.Append(" AND APTH.APRef = @APRef ");
                            parameters.Add("@APRef", filterInput.APRef);
                        }

                        // ToList reads the whole company's result before the first record is
                        // yielded.
                        var invoiceRecords = GetInvoices(conn, parameters, filter.ToString()).ToList();
                        foreach (var invoiceRecord in invoiceRecords)
                        {
                            yield return invoiceRecord;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Asks the cache service, once per company, for the KeyIDs of cached invoices that match
        /// the same APCo, Vendor and APRef filters GetObjects uses, and joins the results in
        /// company order. Returns null rather than an empty list when the input is not a
        /// RefreshCacheInvoiceInput. Unlike GetObjects, a given APCo is used as is, without
        /// checking it against the configured companies.
        /// </summary>
        public async Task<IEnumerable<int>> GetKeyIdsOfCachedRecordsAsync<T>(T input) where T : IRefreshCacheInput
        {
            var filterInput = input as RefreshCacheInvoiceInput;
            if (filterInput is not null)
            {
                var result = new List<int>();

                var appNetworkClient = _httpClientFactory.CreateClient($"AppNetwork");
                var companies = !filterInput.APCo.HasValue ? GetViewpointCompanyConfigurations().Companies.ToList() : new List<int>() { filterInput.APCo.Value };
                foreach (var APCo in companies)
                {
                    // Every filter uses the Equal operator. APCo is always present; Vendor and
                    // APRef are added only when supplied.
                    var explorerFilters = new List<ExplorerFilter>() 
                    {
                        new ExplorerFilter() 
                        { 
                            PropertyName = "APCo", 
                            Operator = "Equal", 
                            Value = APCo 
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
                    // As in GetObjects, an empty APRef adds no filter.
                    if (!string.IsNullOrEmpty(filterInput.APRef))
                    {
                        explorerFilters.Add(new ExplorerFilter()
                        {
                            PropertyName = "APRef",
                            Operator = "Equal",
                            Value = filterInput.APRef
                        });
                    }

                    // Resolves the id under which the cache stores this invoice endpoint. It is
                    // requested again on each pass of the loop.
                    var projectDataObjectId = await appNetworkClient.GetProjectDataObjectId("vista/ap/2/invoices");

                    // The organization id limits the lookup to records of the current
                    // organization.
                    result.AddRange(await _appNetworkExplorerClient.GetKeyIDsFromCacheRecords(
                        _organizationContext.GetOrganizationId(),
                        projectDataObjectId,
                        explorerFilters
                    ));
                }

                return result;
            }

            return null;
        }
    }
}
