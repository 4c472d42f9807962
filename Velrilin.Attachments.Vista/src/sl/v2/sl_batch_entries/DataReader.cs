/*
 * Reads SL batch header rows from SLHB and nests their SLInExclusionsBatch and SLIB rows under
 * each header as JSON objects. Both methods run three queries on one open connection: headers
 * first, then each child table. Each child set is joined onto the headers under a new property,
 * matching on Co, Mth, BatchId and BatchSeq. GetViewpointObjects filters every query by the
 * companies in the squashed config, while GetSlEntriesForKeyId filters headers by one KeyID and
 * reaches the children through an inner join back to SLHB. Both are iterators, so nothing runs
 * until the caller enumerates.
 */
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.ExtensionMethods;
using GnetLogger;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

namespace Velrilin.Attachments.Vista.sl.v2.sl_batch_entries
{
    /// <summary>
    /// Emits each SL batch header as one JObject, with its exclusions under InExclusions and its
    /// item rows under LineItems.
    /// </summary>
    public class DataReader : DataReaderBase
    {
        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger, CacheWriterObjectConfig config) : base(systemConfig, logger) { }

        /// <summary>
        /// Because of yield return, the connection opens and all three queries run only when
        /// enumeration starts. The using block closes the connection once enumeration finishes or
        /// the enumerator is disposed, and foreach disposes it even when the caller stops early.
        /// </summary>
        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed) {
            using (var conn = this.GetOpenConnection()) {
                // Each company is wrapped in an InClauseValue so the list can be bound to
                // @Co_List. The same list is reused for all three queries, so header and child
                // rows cover the same companies.
                var companies = companyConfigSquashed.Companies.Select(a => new DbConnectionExtensions.InClauseValue { Value = a }).ToList();

                #region SLHB

                // Header query: columns named in propertyOperations have trailing whitespace
                // trimmed, and propertiesToAddIfNotSelected supplies AUQualifiedForPBA as "N". The
                // ORDER BY uses the same four key columns that the child joins match on.
                var data = conn.QueryForJObjectWithCustomFields(sql: $@"SELECT *
                        FROM SLHB WITH (NOLOCK)
                        WHERE Co IN (@Co_List)
                        ORDER BY Co, Mth, BatchId, BatchSeq"
                    , parameters: new Dictionary<string, dynamic>() { { "@Co_List", companies } }
                    , propertiesToAddIfNotSelected: new List<JProperty>() { new JProperty("AUQualifiedForPBA", "N") }
                    , propertyOperations: new Dictionary<string, System.Func<JProperty, JProperty>>()
                    {
                        { "SL", j => j.TrimTrailingWhiteSpace() },
                        { "HoldCode", j => j.TrimTrailingWhiteSpace() },
                        { "PayTerms", j => j.TrimTrailingWhiteSpace() },
                        { "CompGroup", j => j.TrimTrailingWhiteSpace() },
                        { "OldJob", j => j.TrimTrailingWhiteSpace() },
                        { "OldDesc", j => j.TrimTrailingWhiteSpace() },
                        { "OldHoldCode", j => j.TrimTrailingWhiteSpace() },
                        { "OldPayTerms", j => j.TrimTrailingWhiteSpace() },
                        { "OldCompGroup", j => j.TrimTrailingWhiteSpace() },
                    }
                    );

                #endregion

                #region join children

                #region SLInExclusionsBatch

                // Exclusions for the same companies, ordered by the header key plus Seq, so one
                // header's entries come out in Seq order. Only Type, Phase and EnteredBy are
                // trimmed, and propertiesToExclude is null.
                var childData = conn.QueryForJObjectWithCustomFields(sql: $@"SELECT *
                                FROM SLInExclusionsBatch WITH (NOLOCK)
                                WHERE Co IN (@Co_List)
                                ORDER BY Co, Mth, BatchId, BatchSeq, Seq"
                    , parameters: new Dictionary<string, dynamic>() { { "@Co_List", companies } }
                    , propertiesToExclude: null
                    , propertyOperations: new Dictionary<string, System.Func<JProperty, JProperty>>()
                    {
                        { "Type", j => j.TrimTrailingWhiteSpace() },
                        { "Phase", j => j.TrimTrailingWhiteSpace() },
                        { "EnteredBy", j => j.TrimTrailingWhiteSpace() },
                    }
                );

                // Match returns true only when Co, Mth, BatchId and BatchSeq are all deep-equal on
                // parent and child. For example, a header with Co 1, BatchId 5, BatchSeq 3 does
                // not match a child with the same three values but a different Mth. The four keys
                // are listed in ChildPropertiesToRemove because the parent already carries them.
                data = this.JoinParentAndChildren(
                    parent: data
                    , new ChildForJoin
                    {
                        ParentPropertyNameToCreate = "InExclusions"
                        , Child = childData
                        , Match = delegate (JObject p, JObject c) { return JToken.DeepEquals(p["Co"], c["Co"]) && JToken.DeepEquals(p["Mth"], c["Mth"]) && JToken.DeepEquals(p["BatchId"], c["BatchId"]) && JToken.DeepEquals(p["BatchSeq"], c["BatchSeq"]); },
                        ChildPropertiesToRemove = new List<string> { "Co", "Mth", "BatchId", "BatchSeq" }
                    }
                );

                #endregion

                #region SLIB

                // Line items, ordered within each header by SLItem. Job, Phase, UM and TaxCode are
                // trimmed along with their Old values, plus GLAcct.
                var childData_2 = conn.QueryForJObjectWithCustomFields(sql: $@"SELECT *
                                FROM SLIB WITH (NOLOCK)
                                WHERE Co IN (@Co_List)
                                ORDER BY Co, Mth, BatchId, BatchSeq, SLItem"
                    , parameters: new Dictionary<string, dynamic>() { { "@Co_List", companies } }
                    , propertiesToExclude: null
                    , propertyOperations: new Dictionary<string, System.Func<JProperty, JProperty>>()
                    {
                        { "Job", j => j.TrimTrailingWhiteSpace() },
                        { "Phase", j => j.TrimTrailingWhiteSpace() },
                        { "UM", j => j.TrimTrailingWhiteSpace() },
                        { "OldJob", j => j.TrimTrailingWhiteSpace() },
                        { "OldPhase", j => j.TrimTrailingWhiteSpace() },
                        { "OldUM", j => j.TrimTrailingWhiteSpace() },
                        { "TaxCode", j => j.TrimTrailingWhiteSpace() },
                        { "OldTaxCode", j => j.TrimTrailingWhiteSpace() },
                        { "GLAcct", j => j.TrimTrailingWhiteSpace() },                    
                    }
                );

                // This join runs on the output of the first join, so each header ends up carrying
                // both InExclusions and LineItems. It uses the same match keys and removed keys as
                // the exclusions join.
                data = this.JoinParentAndChildren(
                    parent: data
                    , new ChildForJoin
                    {
                        ParentPropertyNameToCreate = "LineItems"
                        , Child = childData_2
                        , Match = delegate (JObject p, JObject c) { return JToken.DeepEquals(p["Co"], c["Co"]) && JToken.DeepEquals(p["Mth"], c["Mth"]) && JToken.DeepEquals(p["BatchId"], c["BatchId"]) && JToken.DeepEquals(p["BatchSeq"], c["BatchSeq"]); },
                        ChildPropertiesToRemove = new List<string> { "Co", "Mth", "BatchId", "BatchSeq" }
                    }
                );
                #endregion

                #endregion

                // The yield sits inside the using, so the connection stays open while results are
                // handed out, including any result sequence that is still lazy at this point.
                foreach (var d in data) {
                    yield return d;
                }
            }
        }

        /// <summary>
        /// Builds the same nested shape as GetViewpointObjects, but only for headers whose KeyID
        /// equals keyId, with no company filter. If no header has that KeyID, the header query and
        /// both child queries return no rows.
        /// </summary>
        public IEnumerable<JObject> GetSlEntriesForKeyId(long keyId) {
            using (var conn = this.GetOpenConnection()) {
                #region SLHB

                // Uses the same trims and AUQualifiedForPBA default as the company-wide header
                // query, so both methods emit headers in one format.
                var data = conn.QueryForJObjectWithCustomFields(sql: $@"SELECT *
                        FROM SLHB WITH (NOLOCK)
                        WHERE KeyID = @keyId 
                        ORDER BY Co, Mth, BatchId, BatchSeq"
                    , parameters: new Dictionary<string, dynamic>() { { "@keyId", keyId } }
                    , propertiesToAddIfNotSelected: new List<JProperty>() { new JProperty("AUQualifiedForPBA", "N") }
                    , propertyOperations: new Dictionary<string, System.Func<JProperty, JProperty>>()
                    {
                        { "SL", j => j.TrimTrailingWhiteSpace() },
                        { "HoldCode", j => j.TrimTrailingWhiteSpace() },
                        { "PayTerms", j => j.TrimTrailingWhiteSpace() },
                        { "CompGroup", j => j.TrimTrailingWhiteSpace() },
                        { "OldJob", j => j.TrimTrailingWhiteSpace() },
                        { "OldDesc", j => j.TrimTrailingWhiteSpace() },
                        { "OldHoldCode", j => j.TrimTrailingWhiteSpace() },
                        { "OldPayTerms", j => j.TrimTrailingWhiteSpace() },
                        { "OldCompGroup", j => j.TrimTrailingWhiteSpace() },
                    }
                    );

                #endregion

                #region join children



                #region SLInExclusionsBatch

                // Children are found by inner joining back to SLHB on the four key columns and
                // filtering on h.KeyID, so only exclusions of the selected headers are read.
                // Selecting i.* keeps SLHB's columns out of each child object.
                var childData = conn.QueryForJObjectWithCustomFields(sql: $@"SELECT i.*
                                FROM SLInExclusionsBatch i WITH (NOLOCK)
                                inner join SLHB h WITH (NOLOCK) on h.Co = i.Co and h.Mth = i.Mth and h.BatchId = i.BatchId and h.BatchSeq = i.BatchSeq
                                WHERE h.KeyID = @keyId
                                ORDER BY i.Co, i.Mth, i.BatchId, i.BatchSeq, i.Seq"
                    , parameters: new Dictionary<string, dynamic>() { { "@keyId", keyId } }
                    , propertiesToExclude: null
                    , propertyOperations: new Dictionary<string, System.Func<JProperty, JProperty>>()
                    {
                        { "Type", j => j.TrimTrailingWhiteSpace() },
                        { "Phase", j => j.TrimTrailingWhiteSpace() },
                        { "EnteredBy", j => j.TrimTrailingWhiteSpace() },
                    }
                );

                // Every child row here already belongs to a selected header, so the four-key match
                // only splits the rows among the headers that share this KeyID.
                data = this.JoinParentAndChildren(
                    parent: data
                    , new ChildForJoin
                    {
                        ParentPropertyNameToCreate = "InExclusions"
                        , Child = childData
                        , Match = delegate (JObject p, JObject c) { return JToken.DeepEquals(p["Co"], c["Co"]) && JToken.DeepEquals(p["Mth"], c["Mth"]) && JToken.DeepEquals(p["BatchId"], c["BatchId"]) && JToken.DeepEquals(p["BatchSeq"], c["BatchSeq"]); },
                        ChildPropertiesToRemove = new List<string> { "Co", "Mth", "BatchId", "BatchSeq" }
                    }
                );

                #endregion


                #region SLIB

                // Applies the same join-back approach to SLIB, with the line-item trim list and
                // SLItem ordering.
                var childData_2 = conn.QueryForJObjectWithCustomFields(sql: $@"SELECT i.*
                                FROM SLIB i WITH (NOLOCK)
                                inner join SLHB h WITH (NOLOCK) on h.Co = i.Co and h.Mth = i.Mth and h.BatchId = i.BatchId and h.BatchSeq = i.BatchSeq
                                WHERE h.KeyID = @keyId
                                ORDER BY i.Co, i.Mth, i.BatchId, i.BatchSeq, i.SLItem"
                    , parameters: new Dictionary<string, dynamic>() { { "@keyId", keyId } }
                    , propertiesToExclude: null
                    , propertyOperations: new Dictionary<string, System.Func<JProperty, JProperty>>()
                    {
                        { "Job", j => j.TrimTrailingWhiteSpace() },
                        { "Phase", j => j.TrimTrailingWhiteSpace() },
                        { "UM", j => j.TrimTrailingWhiteSpace() },
                        { "OldJob", j => j.TrimTrailingWhiteSpace() },
                        { "OldPhase", j => j.TrimTrailingWhiteSpace() },
                        { "OldUM", j => j.TrimTrailingWhiteSpace() },
                        { "TaxCode", j => j.TrimTrailingWhiteSpace() },
                        { "OldTaxCode", j => j.TrimTrailingWhiteSpace() },
                        { "GLAcct", j => j.TrimTrailingWhiteSpace() },                    
                    }
                );

                // Adds LineItems to headers that already carry InExclusions from the previous
                // join.
                data = this.JoinParentAndChildren(
                    parent: data
                    , new ChildForJoin
                    {
                        ParentPropertyNameToCreate = "LineItems"
                        , Child = childData_2
                        , Match = delegate (JObject p, JObject c) { return JToken.DeepEquals(p["Co"], c["Co"]) && JToken.DeepEquals(p["Mth"], c["Mth"]) && JToken.DeepEquals(p["BatchId"], c["BatchId"]) && JToken.DeepEquals(p["BatchSeq"], c["BatchSeq"]); },
                        ChildPropertiesToRemove = new List<string> { "Co", "Mth", "BatchId", "BatchSeq" }
                    }
                );
                #endregion

                #endregion

                // As in GetViewpointObjects, the yield stays inside the using, so the connection
                // lives until enumeration ends.
                foreach (var d in data) {
                    yield return d;
                }
            }
        }
    }
}
