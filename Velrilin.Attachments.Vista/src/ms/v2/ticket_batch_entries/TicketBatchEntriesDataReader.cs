/*
 * Reads ticket batch rows from MSTB and surcharge rows from MSSurcharges, trims trailing
 * whitespace from selected columns, and returns each header as a JObject joined with its
 * surcharges on Co, Mth, BatchId and BatchSeq. For bulk reads, GetViewpointObjects walks each
 * company in the squashed config and streams entries from GetTicketBatchEntries. That method runs
 * two company-filtered queries on one connection and joins the results lazily. GetTicketBatchEntry
 * instead fetches one header by KeyID and its surcharges by the four batch keys carried in a batch
 * response. Both paths share the two column-operation maps and the same join settings.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using GnetLogger;
using Velrilin.Attachments.JsonUtilities;
using Velrilin.Attachments.Vista.ActionProcessor.Model;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.ExtensionMethods;
using Newtonsoft.Json.Linq;

namespace Velrilin.Attachments.Vista.ms.v2.ticket_batch_entries
{
    /// <summary>
    /// Derives from DataReaderBase, overriding GetViewpointObjects and relying on the base's
    /// GetOpenConnection and its ChildForJoin overload of JoinParentAndChildren.
    /// </summary>
    public class TicketBatchEntriesDataReader : DataReaderBase
    {
        /// <summary>
        /// Column operations for MSTB header rows: each key is a column name and each value is
        /// TrimTrailingWhiteSpace, passed to QueryForJObjectWithCustomFields as propertyOperations.
        /// The map is filled by collection-initializer Add calls, so a repeated key would throw
        /// ArgumentException every time a reader is constructed. Keys use the default
        /// case-sensitive string comparer.
        /// </summary>
        private readonly Dictionary<string, Func<JProperty, JProperty>> _headerPropertyOperations =
            new Dictionary<string, Func<JProperty, JProperty>>
            {
                {"BatchTransType", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"FromLoc", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"Ticket", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"SaleType", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"CustJob", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"CustPO", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"PaymentType", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"CheckNo", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"Hold", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"Job", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"ToLoc", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"Material", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"UM", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"MatlPhase", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"GrossWght", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"TareWght", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"WghtUM", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"MatlUnits", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"UnitPrice", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"ECM", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"MatlTotal", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"MatlCost", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"HaulerType", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"Truck", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"Driver", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"Equipment", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"TruckType", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"StartTime", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"StopTime", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"Miles", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"Hours", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"Zone", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"HaulCode", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"HaulPhase", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"HaulBasis", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"HaulRate", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"HaulTotal", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"PayCode", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"PayBasis", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"PayRate", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"PayTotal", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"RevCode", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"RevBasis", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"RevRate", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"RevTotal", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"TaxCode", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"TaxBasis", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"TaxTotal", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"DiscBasis", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"DiscRate", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"DiscOff", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"TaxDisc", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"Void", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"OldTic", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"OldFromLoc", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"OldSaleType", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"OldCustJob", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"OldCustPO", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"OldPaymentType", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"OldCheckNo", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"OldHold", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"OldJob", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"OldToLoc", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"OldMaterial", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"OldUM", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"OldMatlPhase", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"OldGrossWght", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"OldTareWght", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"OldWghtUM", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"OldMatlUnits", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"OldUnitPrice", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"OldECM", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"OldMatlTotal", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"OldMatlCost", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"OldHaulerType", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"OldTruck", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"OldDriver", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"OldEquipment", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"OldTruckType", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"OldStartTime", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"OldStopTime", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"OldMiles", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"OldHours", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"OldZone", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"OldHaulCode", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"OldHaulPhase", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"OldHaulBasis", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"OldHaulRate", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"OldHaulTotal", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"OldPayCode", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"OldPayBasis", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"OldPayRate", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"OldPayTotal", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"OldRevCode", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"OldRevBasis", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"OldRevRate", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"OldRevTotal", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"OldTaxCode", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"OldTaxBasis", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"OldTaxTotal", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"OldDiscBasis", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"OldDiscRate", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"OldDiscOff", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"OldTaxDisc", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"OldVoid", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"OldMSInv", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"OldAPRef", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"OldVerifyHaul", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"Changed", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"OldReasonCode", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"ReasonCode", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"ShipAddress", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"City", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"State", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"Zip", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"OldShipAddress", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"OldCity", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"OldState", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"OldZip", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"UniqueAttchID", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"APMth", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"OldAPMth", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"MatlAPMth", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"MatlAPRef", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"OldMatlAPMth", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"OldMatlAPRef", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"Country", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"OldCountry", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"SurchargeBasis", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"SurchargeRate", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"HaulPayTaxCode", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"HaulPayTaxRate", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"OldHaulPayTaxCode", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"OldHaulPayTaxRate", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"HaulPayTaxAmt", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"OldHaulPayTaxAmt", JPropertyExtensions.TrimTrailingWhiteSpace}
        };

        /// <summary>
        /// Separate map for MSSurcharges rows. Names such as BatchTransType, UM, TaxBasis and
        /// TaxTotal appear in both maps, but each map is passed only with its own table's query, so
        /// an entry here has no effect on header rows, and an entry in the header map has none on
        /// surcharge rows.
        /// </summary>
        private readonly Dictionary<string, Func<JProperty, JProperty>> _itemsPropertyOperations =
            new Dictionary<string, Func<JProperty, JProperty>>
            {
                {"BatchTransType", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"SurchargeMaterial", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"SurchargeBasis", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"SurchargeRate", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"SurchargeTotal", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"TaxBasis", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"TaxTotal", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"DiscountOffered", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"TaxDiscount", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"UM", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"APRef", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"MatlAPRef", JPropertyExtensions.TrimTrailingWhiteSpace}
            };

        /// <summary>
        /// Adds no state of its own: both arguments go straight to DataReaderBase, and the two
        /// operation maps are built per instance by their field initializers.
        /// </summary>
        public TicketBatchEntriesDataReader(ViewpointSystemConfig systemConfig, ILogger logger)
            : base(systemConfig, logger)
        {
        }

        /// <summary>
        /// Flattens the per-company results into one lazy sequence. Nothing is queried until the
        /// caller enumerates, and each company's connection is opened and closed in turn as the
        /// outer loop advances.
        /// </summary>
        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            // Companies are visited in the order the squashed config lists them. An empty list
            // yields nothing, and a company number listed twice would be queried and yielded
            // twice.
            foreach (var company in companyConfigSquashed.Companies)
            {
                foreach (var entry in GetTicketBatchEntries(company))
                {
                    // If a caller stops enumerating early, the foreach disposes the inner
                    // iterator. That ends the using block in GetTicketBatchEntries and closes that
                    // company's connection.
                    yield return entry;
                }
            }
        }



        /// <summary>
        /// Looks up the single entry named by a batch response: the header by KeyID, then its
        /// surcharges by the response's Co, Mth, BatchId and BatchSeq. Returns the first joined
        /// entry, or null if the join yields none.
        /// </summary>
        public JObject GetTicketBatchEntry(IBatchEntrySuccessOutput response)
        {
            // Unlike the iterator path, this method is not lazy, so the connection is disposed as
            // soon as the return statement leaves the using block.
            using (var conn = GetOpenConnection())
            {
                // NOLOCK reads MSTB without taking shared locks, so the row can reflect
                // uncommitted changes. Only KeyID filters this query; the header's own batch keys
                // are compared with the surcharges later, in the join.
                var headerData =
                    conn.QueryForJObjectWithCustomFields(
                        "SELECT * FROM MSTB (nolock) WHERE KeyID = @KeyID",
                        new Dictionary<string, object> { { "@KeyID", response.KeyID } },
                        propertyOperations: _headerPropertyOperations);

                // Mth is sent in its ToString() form, while Co, BatchId and BatchSeq go as their
                // own values. These rows are filtered by the response's keys, but the join matches
                // them against the header's key columns. So if the KeyID row carried, say,
                // BatchSeq 2 while the response said 3, no surcharge would attach to it.
                var itemsData =
                    conn.QueryForJObjectWithCustomFields(
                        "SELECT * FROM MSSurcharges (NOLOCK) WHERE Co=@Co and Mth=@Mth and BatchId=@BatchId and BatchSeq=@BatchSeq",
                        new Dictionary<string, object>
                        {
                            { "@Co", response.Co },
                            { "@Mth", response.Mth.ToString() },
                            { "@BatchId", response.BatchId },
                            { "@BatchSeq", response.BatchSeq }
                        },
                        propertyOperations: _itemsPropertyOperations);

            // FirstOrDefault runs before the return leaves the using block, so any deferred work
            // in the queries or the join finishes while the connection is still open. Returning
            // the sequence itself, if either part were deferred, would leave that work to run
            // after disposal.
            return JoinParentAndChildren(headerData, itemsData).FirstOrDefault();
            }
        }

        /// <summary>
        /// Iterator for one company: because of yield return, no connection is opened until the
        /// first MoveNext.
        /// </summary>
        private IEnumerable<JObject> GetTicketBatchEntries(int company)
        {
            // This connection is disposed only after the caller has finished enumerating the
            // entries, so reads that run lazily still find it open.
            using (var conn = GetOpenConnection())
            {
                // One parameter dictionary serves both queries, since each filters only on @Co.
                var parameters = new Dictionary<string, object> { { "@Co", company } };

                // Both tables are filtered only by company, so every month, batch and sequence for
                // that company is read. Pairing headers with their surcharges is left entirely to
                // the join.
                var headerData = GetData(conn, "MSTB", parameters, _headerPropertyOperations);
                var itemsData = GetData(conn, "MSSurcharges", parameters, _itemsPropertyOperations);

                // The join is enumerated inside the using block, so headers and their surcharges
                // are produced while conn is still open.
                foreach (var entry in JoinParentAndChildren(headerData, itemsData))
                {
                    yield return entry;
                }
            }
        }

        /// <summary>
        /// Holds the join settings shared by both read paths. Match compares the four key columns
        /// with JToken.DeepEquals, which checks token type as well as value. A header with Co 1,
        /// BatchId 5 and BatchSeq 2 gets only surcharges whose four keys all equal its own; one
        /// with BatchSeq 3 is left out. A key missing from both rows counts as equal, because both
        /// indexers return null.
        /// </summary>
        private IEnumerable<JObject> JoinParentAndChildren(IEnumerable<JObject> parentData, IEnumerable<JObject> childData)
        {
            // Delegates to the base overload that takes a ChildForJoin. The settings give the
            // property name to create on parents ("__Surcharges"), the child rows, the match rule,
            // and the key columns to drop from each child, since they repeat the parent's keys.
            return JoinParentAndChildren(
                parentData,
                new ChildForJoin
                {
                    ParentPropertyNameToCreate = "__Surcharges",
                    Child = childData,
                    Match = (p, c) =>
                        JToken.DeepEquals(p["Co"], c["Co"])
                        && JToken.DeepEquals(p["Mth"], c["Mth"])
                        && JToken.DeepEquals(p["BatchId"], c["BatchId"])
                        && JToken.DeepEquals(p["BatchSeq"], c["BatchSeq"]),
                    ChildPropertiesToRemove = new List<string> { "Co", "Mth", "BatchId", "BatchSeq" }
                });
        }

        /// <summary>
        /// Runs the company-filtered SELECT for one table with the given column operations. The
        /// table name is interpolated into the SQL text rather than bound as a parameter, so it
        /// must be a literal identifier. Both callers here pass fixed names, MSTB and MSSurcharges.
        /// </summary>
        private IEnumerable<JObject> GetData(SqlConnection conn, string table, Dictionary<string, object> parameters, Dictionary<string, Func<JProperty, JProperty>> operations)
        {
            // Both tables are ordered by the same four columns the join matches on, so headers and
            // surcharges come back sorted the same way by Co, Mth, BatchId and BatchSeq.
            var query = $@"
                SELECT * 
                FROM {table} WITH (NOLOCK) 
                WHERE Co = @Co
                ORDER BY Co, Mth, BatchId, BatchSeq";

            // parameters must supply @Co, the only placeholder in this query. The caller passes
            // the dictionary it built from the company number.
            return conn.QueryForJObjectWithCustomFields(query, parameters, propertyOperations: operations);
        }
    }
}
