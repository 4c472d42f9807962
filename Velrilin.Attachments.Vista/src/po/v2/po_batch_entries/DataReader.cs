/*
 * Reads purchase order batch entries as JSON objects: each header row from POHB gets its POIB line
 * items attached under a LineItems property. GetViewpointObjects loads the headers for the
 * configured companies, optionally limited by order date. GetPoEntriesForKeyId loads the headers
 * matching one company and KeyID. Both open a connection and query headers and line items, passing
 * the column trim tables below. They then hand both sets to JoinParentAndChildren, which pairs
 * rows on Co, Mth, BatchId and BatchSeq. Both methods are iterators, so no query runs until a
 * caller starts enumerating, and the connection stays open until enumeration ends or the
 * enumerator is disposed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.ExtensionMethods;
using GnetLogger;

namespace Velrilin.Attachments.Vista.po.v2.po_batch_entries
{
    /// <summary>
    /// Connection opening and the parent/child join come from DataReaderBase; this class supplies
    /// the SQL, the trim tables and the match keys.
    /// </summary>
    public class DataReader : DataReaderBase
    {
        /// <summary>
        /// Supplies the two date settings read in GetViewpointObjects: GetLookbackStartPeriod and
        /// OrderDateFilter.
        /// </summary>
        private readonly POBatchEntriesDataReaderConfig _config;

        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger, POBatchEntriesDataReaderConfig config) : base(systemConfig, logger)
        {
            this._config = config;
        }

        /// <summary>
        /// Column-name table handed to every header query as its per-property operations; each
        /// listed POHB column, current and Old* alike, is paired with
        /// JPropertyExtensions.TrimTrailingWhiteSpace. Keys are written as the column names the
        /// query returns, and a duplicate key would throw when the collection initializer runs
        /// during construction.
        /// </summary>
        private readonly Dictionary<string, Func<Newtonsoft.Json.Linq.JProperty, Newtonsoft.Json.Linq.JProperty>>
            _purchaseOrderHeaderPropertyOperations =
                new Dictionary<string, Func<Newtonsoft.Json.Linq.JProperty, Newtonsoft.Json.Linq.JProperty>>
                {
                    {"PO", JPropertyExtensions.TrimTrailingWhiteSpace},
                    {"OrderedBy", JPropertyExtensions.TrimTrailingWhiteSpace},
                    {"Job", JPropertyExtensions.TrimTrailingWhiteSpace},
                    {"Loc", JPropertyExtensions.TrimTrailingWhiteSpace},
                    {"ThresholdReviewer", JPropertyExtensions.TrimTrailingWhiteSpace},
                    {"ShipLoc", JPropertyExtensions.TrimTrailingWhiteSpace},
                    {"Address", JPropertyExtensions.TrimTrailingWhiteSpace},
                    {"City", JPropertyExtensions.TrimTrailingWhiteSpace},
                    {"State", JPropertyExtensions.TrimTrailingWhiteSpace},
                    {"Zip", JPropertyExtensions.TrimTrailingWhiteSpace},
                    {"ShipIns", JPropertyExtensions.TrimTrailingWhiteSpace},
                    {"HoldCode", JPropertyExtensions.TrimTrailingWhiteSpace},
                    {"PayTerms", JPropertyExtensions.TrimTrailingWhiteSpace},
                    {"CompGroup", JPropertyExtensions.TrimTrailingWhiteSpace},
                    {"OldDesc", JPropertyExtensions.TrimTrailingWhiteSpace},
                    {"OldOrderedBy", JPropertyExtensions.TrimTrailingWhiteSpace},
                    {"OldJob", JPropertyExtensions.TrimTrailingWhiteSpace},
                    {"OldLoc", JPropertyExtensions.TrimTrailingWhiteSpace},
                    {"OldShipLoc", JPropertyExtensions.TrimTrailingWhiteSpace},
                    {"OldAddress", JPropertyExtensions.TrimTrailingWhiteSpace},
                    {"OldCity", JPropertyExtensions.TrimTrailingWhiteSpace},
                    {"OldState", JPropertyExtensions.TrimTrailingWhiteSpace},
                    {"OldZip", JPropertyExtensions.TrimTrailingWhiteSpace},
                    {"OldShipIns", JPropertyExtensions.TrimTrailingWhiteSpace},
                    {"OldHoldCode", JPropertyExtensions.TrimTrailingWhiteSpace},
                    {"OldPayTerms", JPropertyExtensions.TrimTrailingWhiteSpace},
                    {"OldCompGroup", JPropertyExtensions.TrimTrailingWhiteSpace},
                    {"Attention", JPropertyExtensions.TrimTrailingWhiteSpace},
                    {"OldAttention", JPropertyExtensions.TrimTrailingWhiteSpace},
                    {"Address2", JPropertyExtensions.TrimTrailingWhiteSpace},
                    {"OldAddress2", JPropertyExtensions.TrimTrailingWhiteSpace},
                };

        /// <summary>
        /// Same role for POIB line item columns, passed to both child queries; it is kept apart
        /// from the header table because line items have their own column set, such as Material,
        /// Phase and CostCode.
        /// </summary>
        private readonly Dictionary<string, Func<Newtonsoft.Json.Linq.JProperty, Newtonsoft.Json.Linq.JProperty>>
            _purchaseOrderLineItemsPropertyOperations =
                new Dictionary<string, Func<Newtonsoft.Json.Linq.JProperty, Newtonsoft.Json.Linq.JProperty>>
                {
                    {"Material", JPropertyExtensions.TrimTrailingWhiteSpace},
                    {"VendMatId", JPropertyExtensions.TrimTrailingWhiteSpace},
                    {"UM", JPropertyExtensions.TrimTrailingWhiteSpace},
                    {"Loc", JPropertyExtensions.TrimTrailingWhiteSpace},
                    {"Job", JPropertyExtensions.TrimTrailingWhiteSpace},
                    {"Phase", JPropertyExtensions.TrimTrailingWhiteSpace},
                    {"Equip", JPropertyExtensions.TrimTrailingWhiteSpace},
                    {"CompType", JPropertyExtensions.TrimTrailingWhiteSpace},
                    {"GLAcct", JPropertyExtensions.TrimTrailingWhiteSpace},
                    {"Component", JPropertyExtensions.TrimTrailingWhiteSpace},
                    {"CostCode", JPropertyExtensions.TrimTrailingWhiteSpace},
                    {"WO", JPropertyExtensions.TrimTrailingWhiteSpace},
                    {"TaxCode", JPropertyExtensions.TrimTrailingWhiteSpace},
                    {"OldMaterial", JPropertyExtensions.TrimTrailingWhiteSpace},
                    {"OldVendMatId", JPropertyExtensions.TrimTrailingWhiteSpace},
                    {"OldDesc", JPropertyExtensions.TrimTrailingWhiteSpace},
                    {"OldUM", JPropertyExtensions.TrimTrailingWhiteSpace},
                    {"OldLoc", JPropertyExtensions.TrimTrailingWhiteSpace},
                    {"OldJob", JPropertyExtensions.TrimTrailingWhiteSpace},
                    {"OldPhase", JPropertyExtensions.TrimTrailingWhiteSpace},
                    {"OldEquip", JPropertyExtensions.TrimTrailingWhiteSpace},
                    {"OldCompType", JPropertyExtensions.TrimTrailingWhiteSpace},
                    {"OldComponent", JPropertyExtensions.TrimTrailingWhiteSpace},
                    {"OldCostCode", JPropertyExtensions.TrimTrailingWhiteSpace},
                    {"OldWO", JPropertyExtensions.TrimTrailingWhiteSpace},
                    {"OldTaxCode", JPropertyExtensions.TrimTrailingWhiteSpace},
                    {"RequisitionNum", JPropertyExtensions.TrimTrailingWhiteSpace},
                    {"OldRequisitionNum", JPropertyExtensions.TrimTrailingWhiteSpace},
                    {"SMPhase", JPropertyExtensions.TrimTrailingWhiteSpace},
                    {"OldSMPhase", JPropertyExtensions.TrimTrailingWhiteSpace},
                };

        /// <summary>
        /// Loads batch entry headers for every company in companyConfigSquashed.Companies, each
        /// with its matched line items; the date limit applies to headers only.
        /// </summary>
        protected override IEnumerable<Newtonsoft.Json.Linq.JObject> GetViewpointObjects(
            CompanyConfigSquashed companyConfigSquashed)
        {
            // The using block encloses the yield loop below, so both queries run on this
            // connection and it is disposed only once the caller finishes or abandons enumeration.
            using (var conn = GetOpenConnection())
            {
                // Each company code becomes one InClauseValue; the same list is bound as @Co_List
                // in both the header and the line item query.
                var inClauseValues = companyConfigSquashed.Companies
                    .Select(a => new DbConnectionExtensions.InClauseValue
                    {
                        Value = a
                    }).ToList();


                // Null means no order date limit. A lookback start period takes precedence over
                // OrderDateFilter; if there is no lookback and OrderDateFilter is empty or
                // unparsable, headers of every order date are read. Formatting as yyyy-MM-dd keeps
                // only the calendar day and drops the time of day.
                string dateFilter = null;
                if (_config.GetLookbackStartPeriod() != null)
                {

                    dateFilter = _config.GetLookbackStartPeriod()?.ToString("yyyy-MM-dd");
                }
                else
                {

                    // TryParse reads the setting with the current culture; a value such as "not a
                    // date" fails quietly and leaves dateFilter null instead of throwing.
                    if (DateTime.TryParse(this._config.OrderDateFilter, out var parsedDate))
                    {
                        dateFilter = parsedDate.ToString("yyyy-MM-dd");
                    }
                }

                // The AND OrderDate clause is spliced into the SQL text only when dateFilter is
                // set; @OrderDate is always in the parameter dictionary but is unreferenced
                // without that clause. Rows come back sorted by the four batch keys, the same
                // order used for the line items.
                var parent = conn.QueryForJObjectWithCustomFields(
                    $@"SELECT *
                        FROM POHB WITH (NOLOCK)
                        WHERE Co IN (@Co_List) {(dateFilter == null ? string.Empty : " AND OrderDate >= @OrderDate ")} ORDER BY Co, Mth, BatchId, BatchSeq",
                    new Dictionary<string, object>
                    {
                        {"@Co_List", inClauseValues},
                        {"@OrderDate", dateFilter}

                    },
                    null,
                    null,
                    this._purchaseOrderHeaderPropertyOperations);

                // Line items are queried for the same companies with no date filter, so lines
                // under headers excluded by date have no header to match. Match requires Co, Mth,
                // BatchId and BatchSeq to be equal under JToken.DeepEquals, and
                // ChildPropertiesToRemove strips those four keys from each line because they
                // repeat the header's values.
                var results = this.JoinParentAndChildren(parent,new ChildForJoin
                {
                    ParentPropertyNameToCreate = "LineItems",
                    Child = conn.QueryForJObjectWithCustomFields(
                        @"SELECT *
                                FROM POIB WITH (NOLOCK)
                                WHERE Co IN (@Co_List)
                                ORDER BY Co, Mth, BatchId, BatchSeq",
                        new Dictionary<string, object>
                        {
                            {
                                "@Co_List",
                                inClauseValues
                            }
                        },
                        null,
                        null,
                        this._purchaseOrderLineItemsPropertyOperations
                    ),
                    Match = (p, c) => Newtonsoft.Json.Linq.JToken.DeepEquals(p["Co"], c["Co"]) &&
                                      Newtonsoft.Json.Linq.JToken.DeepEquals(p["Mth"], c["Mth"]) &&
                                      Newtonsoft.Json.Linq.JToken.DeepEquals(p["BatchId"], c["BatchId"])  &&
                                      Newtonsoft.Json.Linq.JToken.DeepEquals(p["BatchSeq"], c["BatchSeq"]),
                    ChildPropertiesToRemove = new List<string>
                    {
                        "Co", "Mth", "BatchId", "BatchSeq"
                    }
                });
                
                // Yielding inside the using block keeps the connection open while each joined
                // entry is handed out.
                foreach (var result in results)
                {
                    yield return result;
                }
                
            }
        }

        /// <summary>
        /// Loads the header rows for one company whose KeyID equals keyId, each with its line
        /// items; no date filter applies here.
        /// </summary>
        public IEnumerable<Newtonsoft.Json.Linq.JObject> GetPoEntriesForKeyId(int company, long keyId)
        {
            using (var connection = GetOpenConnection())
            {
                
                // Both Co and KeyID are bound as parameters, so company and keyId never enter the
                // SQL text.
                var parent = connection.QueryForJObjectWithCustomFields(
                    $@"SELECT *
                        FROM POHB WITH (NOLOCK)
                        WHERE Co = @co and KeyID = @keyId 
                        ORDER BY Co, Mth, BatchId, BatchSeq",
                    new Dictionary<string, object>
                    {
                        {"@co", company},
                        {"@keyId", keyId}
                    },
                    null,
                    null,
                    this._purchaseOrderHeaderPropertyOperations);

                // POIB has no KeyID filter of its own, so lines are reached through an inner join
                // to POHB on the four batch keys and filtered on the header's KeyID. Selecting i.*
                // keeps header columns out of each line, and the Match and ChildPropertiesToRemove
                // rules are the same as in GetViewpointObjects.
                var results = this.JoinParentAndChildren(parent,new ChildForJoin
                {
                    ParentPropertyNameToCreate = "LineItems",
                    Child = connection.QueryForJObjectWithCustomFields(
                        @"SELECT i.*
                                FROM POIB i WITH (NOLOCK)
                                inner join POHB h WITH (NOLOCK) on h.Co = i.Co and h.Mth = i.Mth and h.BatchId = i.BatchId and h.BatchSeq = i.BatchSeq
                                WHERE i.Co = @co and h.KeyID = @keyId
                                ORDER BY i.Co, i.Mth, i.BatchId, i.BatchSeq",
                        new Dictionary<string, object>
                        {
                            {
                                "@co",
                                company
                            },
                            {
                                "@keyId",
                                keyId
                            }
                        },
                        null,
                        null,
                        this._purchaseOrderLineItemsPropertyOperations
                    ),
                    Match = (p, c) => Newtonsoft.Json.Linq.JToken.DeepEquals(p["Co"], c["Co"]) &&
                                      Newtonsoft.Json.Linq.JToken.DeepEquals(p["Mth"], c["Mth"]) &&
                                      Newtonsoft.Json.Linq.JToken.DeepEquals(p["BatchId"], c["BatchId"])  &&
                                      Newtonsoft.Json.Linq.JToken.DeepEquals(p["BatchSeq"], c["BatchSeq"]),
                    ChildPropertiesToRemove = new List<string>
                    {
                        "Co", "Mth", "BatchId", "BatchSeq"
                    }
                });
               
                // As in GetViewpointObjects, the connection stays open until this loop has handed
                // out every joined entry.
                foreach (var result in results)
                {
                    yield return result;
                }
            }
        }
    }
}
