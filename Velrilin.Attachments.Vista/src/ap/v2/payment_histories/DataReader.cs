/*
 * Reads accounts-payable payment history headers (APPH) with their detail rows (APPD) from SQL
 * Server and streams each header as a JObject carrying a "Details" array. A full load runs once
 * per configured company through GetViewpointObjects. A filtered refresh goes through GetObjects,
 * which first selects matching APPH KeyIDs and then loads them in batches. Both paths end in
 * QueryPaymentHistories, which runs a header query and a detail query with the same WHERE text and
 * stitches them together. GetKeyIdsOfCachedRecordsAsync applies the same filters to the remote
 * object cache. GetObjects writes VendorGroup back onto the input, so a later call to that method
 * with the same input also filters on it.
 */
using Dapper;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ExtensionMethods;
using Velrilin.Attachments.Vista.shared.refresh_cache;
using Velrilin.Core;
using Velrilin.Core.Client;
using PriviNia.Core;
using PriviNia.Core.Extensions;
using static Velrilin.Attachments.Vista.DbConnectionExtensions;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Velrilin.Attachments.Vista.ap.v2.payment_histories.refresh_cache;

namespace Velrilin.Attachments.Vista.ap.v2.payment_histories
{
    /// <summary>
    /// Serves both the normal company-wide read from the base class and the refresh-cache reads
    /// used by the payment histories Handler.
    /// </summary>
    public class DataReader : DataReaderBase, IRefreshCacheDataReader
    {
        /// <summary>
        /// Used only by GetKeyIdsOfCachedRecordsAsync, to read already-cached records rather than
        /// the database.
        /// </summary>
        private readonly IAppNetworkExplorerClient _appNetworkExplorerClient;
        private readonly IHttpClientFactory _httpClientFactory;
        private readonly IOrganizationContext _organizationContext;

        public DataReader(ViewpointSystemConfig systemConfig, GnetLogger.ILogger logger, IAppNetworkExplorerClient appNetworkExplorerClient,
            IHttpClientFactory httpClientFactory, IOrganizationContext organizationContext) : base(systemConfig, logger)
        {
            _appNetworkExplorerClient = appNetworkExplorerClient;
            _httpClientFactory = httpClientFactory;
            _organizationContext = organizationContext;
        }

        /// <summary>
        /// A single connection is shared by every company's query; because this is an iterator, it
        /// stays open until the caller finishes or disposes the enumeration.
        /// </summary>
        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            using (var conn = GetOpenConnection())
            {
                foreach (var APCo in companyConfigSquashed.Companies)
                {
                    foreach (var o in QueryPaymentHistories(conn, "APPH.APCo = @APCo", new Dictionary<string, object>
                    {
                        { "@APCo", APCo }
                    }))
                    {
                        yield return o;
                    }
                }
            }
        }

        /// <summary>
        /// Any input that is not a refresh_cache.Input yields an empty sequence rather than
        /// failing.
        /// </summary>
        public IEnumerable<JObject> GetObjects(IRefreshCacheInput input)
        {
            if (input is refresh_cache.Input filterInput)
            {
                using (var conn = GetOpenConnection())
                {
                    string selectClause = @"SELECT APPH.KeyID
                    FROM APPH WITH (NOLOCK) ";
                    string whereClause = "APPH.APCo = @APCo ";

                    // The vendor group is looked up from HQCO for the company; Dapper's
                    // QuerySingle throws if HQCO has no row or more than one row for that company.
                    if (filterInput.Vendors.IsAny())
                    {
                        filterInput.VendorGroup = conn.QuerySingle<int>(
                            @"SELECT VendorGroup FROM [HQCO] WITH (NOLOCK) WHERE HQCo = @APCo", filterInput
                        );
                        whereClause += "AND APPH.VendorGroup = @VendorGroup AND APPH.Vendor IN @Vendors ";
                    }

                    // A blank VoidYN means voided and non-voided headers are both returned.
                    if (!string.IsNullOrWhiteSpace(filterInput.VoidYN))
                    {
                        whereClause += "AND APPH.VoidYN = @VoidYN ";
                    }

                    // The join to APPD is only added when filtering by APRef; a header with
                    // several matching detail lines then returns its KeyID more than once.
                    if (filterInput.APRefs.IsAny())
                    {
                        selectClause += @"  
                    LEFT JOIN APPD WITH (NOLOCK)
                    ON APPH.APCo = APPD.APCo
                    AND APPH.CMCo = APPD.CMCo
                    AND APPH.CMAcct = APPD.CMAcct
                    AND APPH.PayMethod = APPD.PayMethod
                    AND APPH.CMRef = APPD.CMRef
                    AND APPH.CMRefSeq = APPD.CMRefSeq
                    AND APPH.EFTSeq = APPD.EFTSeq ";

                        whereClause += "AND APPD.APRef IN @APRefs ";
                    }

                    var selectStatement = selectClause + @"
                   WHERE " + whereClause;

                    // Dapper binds @APCo, @VendorGroup, @VoidYN and the arrays by property name
                    // from filterInput, expanding "IN @Vendors" and "IN @APRefs" into parameter
                    // lists.
                    var idsToSelect = conn.Query<long>(selectStatement, filterInput);

                    // Distinct removes the repeated KeyIDs from the APPD join; batching by 100
                    // bounds each follow-up query, e.g. 250 distinct ids run as three queries of
                    // 100, 100 and 50.
                    foreach (var idSet in idsToSelect
                        .Distinct()
                        .Select(x => new InClauseValue { Value = x })
                        .Batch(100))
                    {
                        foreach (var o in QueryPaymentHistories(conn, "APPH.KeyID IN (@KeyIds)", new Dictionary<string, object>
                        {
                            { "@KeyIds", idSet.ToList() }
                        }))
                        {
                            yield return o;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The whereClause text is spliced into both queries and must refer to APPH columns only,
        /// since the detail query joins APPD under the same alias. Both queries sort on the same
        /// seven key columns, and right-trimmed CMRef values keep the parent–child key comparison
        /// consistent.
        /// </summary>
        public IEnumerable<JObject> QueryPaymentHistories(SqlConnection conn, string whereClause, Dictionary<string, object> parameters, SqlTransaction trans = null)
        {
            var paymentHistories = conn.QueryForJObjectWithCustomFields(@"
                            SELECT *
                            FROM APPH WITH (NOLOCK)
                            WHERE " + whereClause + @"
                            ORDER BY APCo, CMCo, CMAcct, PayMethod, CMRef, CMRefSeq, EFTSeq
                            ", parameters, transaction: trans
                , propertyOperations: new Dictionary<string, Func<JProperty, JProperty>>
                {
                    { "CMRef", TrimRightIfString },
                    { "State", TrimRightIfString },
                    { "CreditCardNum", TrimRightIfString }
                },
                timeout: 120);

            // Each detail row is attached to the header whose seven key columns match; those key
            // columns are then stripped from the detail because the parent already holds them.
            var combinedPaymentHistories = JoinParentAndChildren(paymentHistories, new ChildForJoin
            {
                ParentPropertyNameToCreate = "Details",
                Child = conn.QueryForJObjectWithCustomFields(@"
                                SELECT APPD.*
                                FROM APPH WITH (NOLOCK)
                                INNER JOIN APPD WITH (NOLOCK)
                                ON APPH.APCo = APPD.APCo 
                                AND APPH.CMCo = APPD.CMCo 
                                AND APPH.CMAcct = APPD.CMAcct 
                                AND APPH.PayMethod = APPD.PayMethod 
                                AND APPH.CMRef = APPD.CMRef 
                                AND APPH.CMRefSeq = APPD.CMRefSeq 
                                AND APPH.EFTSeq = APPD.EFTSeq
                                WHERE " + whereClause + @"
                                ORDER BY APPH.APCo, APPH.CMCo, APPH.CMAcct, APPH.PayMethod, APPH.CMRef, APPH.CMRefSeq, APPH.EFTSeq, APPD.Mth, APPD.APTrans
                                ", parameters, transaction: trans
                , propertyOperations: new Dictionary<string, Func<JProperty, JProperty>>
                {
                    { "CMRef", TrimRightIfString },
                    { "APRef", TrimRightIfString }
                }, timeout: 120),
                Match = delegate (JObject p, JObject c)
                {
                    // DeepEquals compares the JSON token values; it relies on CMRef having been
                    // right-trimmed the same way in both queries.
                    return p["APCo"].DeepEquals(c["APCo"])
                        && p["CMCo"].DeepEquals(c["CMCo"])
                        && p["CMAcct"].DeepEquals(c["CMAcct"])
                        && p["PayMethod"].DeepEquals(c["PayMethod"])
                        && p["CMRef"].DeepEquals(c["CMRef"])
                        && p["CMRefSeq"].DeepEquals(c["CMRefSeq"])
                        && p["EFTSeq"].DeepEquals(c["EFTSeq"]);
                },
                ChildPropertiesToRemove = new List<string>
                { "APCo", "CMCo", "CMAcct", "PayMethod", "CMRef", "CMRefSeq", "EFTSeq" }
            });

            // Results are re-yielded one at a time, so callers still consume the rows lazily.
            foreach (var o in combinedPaymentHistories)
            {
                yield return o;
            }
        }

        /// <summary>
        /// Mirrors the SQL filters of GetObjects against the cache; an input of another type
        /// returns default, which is null rather than an empty list.
        /// </summary>
        public async Task<IEnumerable<int>> GetKeyIdsOfCachedRecordsAsync<T>(T input)
            where T : IRefreshCacheInput
        {
            if (input is refresh_cache.Input filterInput)
            {
                var filters = new List<ExplorerFilter>
                {
                    new ExplorerFilter { PropertyName = "APCo", Operator = "Equal", Value = filterInput.APCo }
                };
                if (filterInput.Vendors.IsAny())
                {
                    filters.Add(new ExplorerFilter { PropertyName = "Vendor", Operator = "In", Value = filterInput.Vendors });
                }
                // VendorGroup is only non-zero if the client sent it or GetObjects has already
                // looked it up for a Vendors filter.
                if (filterInput.VendorGroup != default)
                {
                    filters.Add(new ExplorerFilter { PropertyName = "VendorGroup", Operator = "Equal", Value = filterInput.VendorGroup });
                }
                if (!string.IsNullOrWhiteSpace(filterInput.VoidYN))
                {
                    filters.Add(new ExplorerFilter { PropertyName = "VoidYN", Operator = "Equal", Value = filterInput.VoidYN });
                }

                // Resolves the cache object for the same endpoint path that the refresh Handler
                // registers.
                var explorer = await _httpClientFactory.CreateClient("AppNetwork").GetProjectDataObjectId("vista/ap/2/payment_histories");
                // Only KeyID and APRef are requested, which is all the APRef filter and the result
                // need.
                var objectsResult = await _appNetworkExplorerClient.GetObjectsFromCacheRecords<PaymentHistoryModel>(_organizationContext.GetOrganizationId(), explorer, filters, new[] { "KeyID", "APRef" });

                // The cache filter cannot reach into the details, so APRefs is applied here: a
                // record is kept if any of its details has a listed APRef.
                return filterInput?.APRefs?.Any() == true ? objectsResult.Where(o => o.Details?.Any(o => filterInput.APRefs.Contains(o.APRef)) == true).Select(o => o.KeyID) : objectsResult.Select(o => o.KeyID);
            }

            return default;
        }
    }
}
