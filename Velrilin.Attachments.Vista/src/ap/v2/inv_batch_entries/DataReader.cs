/*
 * Reads AP batch entry headers from APHB and their lines from APLB, either for a whole company or
 * for one header KeyID. Each header is returned as a JObject with its lines nested under
 * LineItems. GetViewpointObjects walks every company in the squashed config and streams what
 * GetApEntriesForCompany yields. That method picks two of four static SQL strings, runs the header
 * and line queries on one open connection, and joins lines to headers on Co, Mth, BatchId and
 * BatchSeq. Everything is lazy: no query runs until the result is enumerated.
 */
using System;
using System.Collections.Generic;

namespace Velrilin.Attachments.Vista.ap.v2.inv_batch_entries
{
    using Dapper;

    using GnetLogger;
    using GnetLogger.Models;

    using PriviNia.Core.SystemInterface;

    using Velrilin.Attachments.Vista.CacheWriter;
    using Velrilin.Attachments.Vista.ConfigModels;


    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;

    /// <summary>
    /// Only query text and result shaping live here; opening connections and JoinParentAndChildren
    /// come from DataReaderBase.
    /// </summary>
    public class DataReader : DataReaderBase
    {
        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger, CacheWriterObjectConfig config)
            : base(systemConfig, logger)
        {
        }

        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            
            // Companies are read one after another, so all entries of one company are yielded
            // before the next company's queries run; an empty company list yields nothing.
            foreach (var company in companyConfigSquashed.Companies)
            {
                // keyId is left null here, so each company is read in full.
                foreach (var entry in this.GetApEntriesForCompany(company))
                {
                    yield return entry;
                }
            }

            
        }

        public IEnumerable<JObject> GetApEntriesForCompany(int company, long? keyId = null)
        {
            // Because this method is an iterator, the connection is not opened until the first
            // MoveNext, and it stays open until the caller finishes enumerating or disposes the
            // enumerator.
            using (var conn = this.GetOpenConnection())
            {
                var sqlHeader = Get_APHB_SqlStringWhereAPCoEqual();
                var sqlLines = Get_APLB_SqlStringWhereAPCoEqual();
                // One parameter dictionary serves both queries: @Co is always bound, and @KeyID is
                // added only when a key is given, which matches the SQL strings chosen below.
                var dParams = new Dictionary<string, object>() { { "@Co", company } };
                // With a key, both queries narrow to the single header with that KeyID within the
                // company; without one, every batch entry of the company is read. Example: company
                // 1 and keyId 42 read the APHB row with Co 1 and KeyID 42, and only the APLB rows
                // that share its Co, Mth, BatchId and BatchSeq.
                if (keyId.HasValue)
                {
                    sqlHeader = Get_APHB_SqlStringWhereEqualWithKeyId();
                    sqlLines = Get_APLB_SqlStringWhereEqualWithKeyId();
                    
                    dParams.Add("@KeyID", keyId);
                }

                // Each listed header column is mapped to TrimRightIfString as its converter while
                // rows are turned into JObjects; columns not listed have no entry in the map.
                var headers = conn.QueryForJObjectWithCustomFields(sqlHeader, dParams, null, null, new Dictionary<string, Func<JProperty, JProperty>>()
                {
                    {"APRef", DbConnectionExtensions.TrimRightIfString},
                    {"HoldCode", DbConnectionExtensions.TrimRightIfString},
                    {"PrePaidChk", DbConnectionExtensions.TrimRightIfString},
                    {"PayState", DbConnectionExtensions.TrimRightIfString},
                    {"OldAPRef", DbConnectionExtensions.TrimRightIfString},
                    {"OldHoldCode", DbConnectionExtensions.TrimRightIfString},
                    {"OldPrePaidChk", DbConnectionExtensions.TrimRightIfString},
                    {"OldPayState", DbConnectionExtensions.TrimRightIfString},
                    {"DocName", DbConnectionExtensions.TrimRightIfString},
                    {"OldDocName", DbConnectionExtensions.TrimRightIfString},
                    {"TaxFormCode", DbConnectionExtensions.TrimRightIfString},
                    {"OldTaxFormCode", DbConnectionExtensions.TrimRightIfString},
                });

                // Lines are attached to headers by the four batch key columns, and DeepEquals
                // compares their JSON values, so a line matches only when all four are equal.
                // Those four fields are then removed from each line because the parent already
                // carries them. Example: a line with Co 1, BatchId 5, BatchSeq 2 and the header's
                // Mth goes into that header's LineItems, keeping APLine and its other columns.
                var items = JoinParentAndChildren(headers, new DataReaderBase.ChildForJoin()
                {
                    ParentPropertyNameToCreate = "LineItems",
                    Child = conn.QueryForJObjectWithCustomFields(sqlLines, dParams, null, null, new Dictionary<string, Func<JProperty, JProperty>>()
                    {
                        {"PO", DbConnectionExtensions.TrimRightIfString},
                        {"SL", DbConnectionExtensions.TrimRightIfString},
                        {"Job", DbConnectionExtensions.TrimRightIfString},
                        {"Phase", DbConnectionExtensions.TrimRightIfString},
                        {"WO", DbConnectionExtensions.TrimRightIfString},
                        {"Equip", DbConnectionExtensions.TrimRightIfString},
                        {"CostCode", DbConnectionExtensions.TrimRightIfString},
                        {"CompType", DbConnectionExtensions.TrimRightIfString},
                        {"Component", DbConnectionExtensions.TrimRightIfString},
                        {"GLAcct", DbConnectionExtensions.TrimRightIfString},
                        {"Loc", DbConnectionExtensions.TrimRightIfString},
                        {"Material", DbConnectionExtensions.TrimRightIfString},
                        {"UM", DbConnectionExtensions.TrimRightIfString},
                        {"TaxCode", DbConnectionExtensions.TrimRightIfString},
                        {"OldPO", DbConnectionExtensions.TrimRightIfString},
                        {"OldSL", DbConnectionExtensions.TrimRightIfString},
                        {"OldJob", DbConnectionExtensions.TrimRightIfString},
                        {"OldPhase", DbConnectionExtensions.TrimRightIfString},
                        {"OldWO", DbConnectionExtensions.TrimRightIfString},
                        {"OldEquip", DbConnectionExtensions.TrimRightIfString},
                        {"OldCostCode", DbConnectionExtensions.TrimRightIfString},
                        {"OldCompType", DbConnectionExtensions.TrimRightIfString},
                        {"OldComponent", DbConnectionExtensions.TrimRightIfString},
                        {"OldLoc", DbConnectionExtensions.TrimRightIfString},
                        {"OldMaterial", DbConnectionExtensions.TrimRightIfString},
                        {"OldUM", DbConnectionExtensions.TrimRightIfString},
                        {"OldTaxCode", DbConnectionExtensions.TrimRightIfString},
                        {"Receiver#", DbConnectionExtensions.TrimRightIfString},
                        {"SMStandardItem", DbConnectionExtensions.TrimRightIfString},
                        {"OldSMStandardItem", DbConnectionExtensions.TrimRightIfString},
                        {"ATOCategory", DbConnectionExtensions.TrimRightIfString},
                        {"SMPhase", DbConnectionExtensions.TrimRightIfString},
                        {"OldSMPhase", DbConnectionExtensions.TrimRightIfString},
                    }),

                    Match = (p, c) =>
                        JToken.DeepEquals(p["Co"], c["Co"]) &&
                        JToken.DeepEquals(p["Mth"], c["Mth"]) &&
                        JToken.DeepEquals(p["BatchId"], c["BatchId"]) &&
                        JToken.DeepEquals(p["BatchSeq"], c["BatchSeq"]),
                    ChildPropertiesToRemove = new List<string>() { "Co", "Mth", "BatchId", "BatchSeq"}
                });

                // Joined entries are yielded one at a time while the connection is still in scope.
                foreach (var item in items)
                {
                    yield return item;
                }
            }

        }

        /// <summary>
        /// Header and line queries sort by the same batch key, and lines are also ordered by
        /// APLine, so lines within each entry come in line order.
        /// </summary>
        public static string Get_APHB_SqlStringWhereAPCoEqual()
        {
            // NOLOCK lets the read run without shared locks, so rows from batch changes that are
            // not yet committed can appear.
            return @"SELECT *
                            FROM APHB WITH (NOLOCK)
                            WHERE Co = @Co
                            ORDER BY Co, Mth, BatchId, BatchSeq ";
        }

        public static string Get_APHB_SqlStringWhereEqualWithKeyId()
        {
            return @"SELECT *
                            FROM APHB WITH (NOLOCK)
                            WHERE Co = @Co AND KeyID = @KeyID
                            ORDER BY Co, Mth, BatchId, BatchSeq ";
        }

        public static string Get_APLB_SqlStringWhereAPCoEqual()
        {
            return @"SELECT *
                                FROM APLB WITH (NOLOCK)
                                WHERE Co = @Co
                                ORDER BY Co, Mth, BatchId, BatchSeq, APLine";
        }

        /// <summary>
        /// Lines have no KeyID filter of their own here. They are limited by joining to the APHB
        /// header with the requested KeyID, and only APLB columns are selected, so line objects
        /// have the same shape as in the company-wide query.
        /// </summary>
        public static string Get_APLB_SqlStringWhereEqualWithKeyId()
        {
            return @"SELECT APLB.*
                                FROM APLB WITH (NOLOCK)
                                INNER JOIN APHB WITH (NOLOCK) ON
                                APLB.Co = APHB.Co AND APLB.Mth = APHB.Mth AND APLB.BatchId = APHB.BatchId AND APLB.BatchSeq = APHB.BatchSeq
                                WHERE APHB.Co = @Co AND APHB.KeyID = @KeyID
                                ORDER BY APLB.Co, APLB.Mth, APLB.BatchId, APLB.BatchSeq, APLB.APLine";
        }
    }
}
