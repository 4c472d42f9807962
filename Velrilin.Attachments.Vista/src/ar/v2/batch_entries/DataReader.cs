/*
 * Reads accounts-receivable batch header rows from ARBH and their misc distribution rows from ARBM
 * as JSON objects, either for every configured company or for the one header selected by KeyID.
 * Both paths run a header query and a misc query on one open connection with the same parameters.
 * They then pass both result sets to the base class JoinParentAndChildren, matching on Co, Mth,
 * BatchId and BatchSeq, naming the new property MiscDistributions and listing those four keys for
 * removal from the child objects. The company-wide path yields lazily, while the single-key path
 * materialises its results and returns the first object.
 */
using Dapper;
using GnetLogger;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.ExtensionMethods;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

namespace Velrilin.Attachments.Vista.ar.v2.batch_entries
{
    public class DataReader : DataReaderBase
    {
        /// <summary>
        /// Headers are limited to the two sources, and the ordering follows the four join keys;
        /// NOLOCK reads can include uncommitted rows.
        /// </summary>
        private const string BatchSql = @"SELECT *
            FROM ARBH WITH (NOLOCK)
            WHERE ARBH.Co = @Co AND
            ([Source] = 'AR Invoice' OR [Source] = 'AR Receipt')
            ORDER BY ARBH.Co, ARBH.Mth, ARBH.BatchId, ARBH.BatchSeq";
        /// <summary>
        /// ARBM is filtered by source through the HQBC row sharing Co, Mth and BatchId, so HQBC is
        /// not matched on BatchSeq here.
        /// </summary>
        private const string MiscSql = @"SELECT ARBM.* 
            FROM ARBM WITH (NOLOCK) 
            INNER JOIN HQBC WITH (NOLOCK)
            ON ARBM.Co = HQBC.Co
            AND ARBM.Mth = HQBC.Mth
            AND ARBM.BatchId = HQBC.BatchId
            WHERE ARBM.Co = @Co
            AND (HQBC.Source = 'AR Invoice' OR HQBC.Source = 'AR Receipt')
            ORDER BY ARBM.Co, ARBM.Mth, ARBM.BatchId, ARBM.BatchSeq, ARBM.CustGroup, ARBM.MiscDistCode";

        private const string BatchSqlWhereKey = @"SELECT ARBH.*
            FROM ARBH WITH (NOLOCK)
            WHERE ARBH.KeyID = @KeyID                          
            ORDER BY ARBH.Co, ARBH.Mth, ARBH.BatchId, ARBH.BatchSeq";
        /// <summary>
        /// Joining ARBH on all four keys, BatchSeq included, limits the misc rows to those of the
        /// header whose KeyID matches.
        /// </summary>
        private const string MiscSqlWhereKey = @"SELECT ARBM.* 
            FROM ARBM WITH (NOLOCK)
            INNER JOIN ARBH WITH (NOLOCK) 
            ON ARBM.Co = ARBH.Co
            AND ARBM.Mth = ARBH.Mth
            AND ARBM.BatchId = ARBH.BatchId
			AND ARBM.BatchSeq = ARBH.BatchSeq
            WHERE ARBH.KeyID = @KeyID
            ORDER BY Co, Mth, BatchId, BatchSeq, CustGroup, MiscDistCode";

        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger, CacheWriterObjectConfig config) : base(systemConfig, logger)
        {

        }

        /// <summary>
        /// Companies are walked in configuration order and each one's entries are streamed before
        /// the next company is queried.
        /// </summary>
        protected override IEnumerable<Newtonsoft.Json.Linq.JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            foreach (var company in companyConfigSquashed.Companies)
            {
                foreach (var jobject in GetBatchEntries(company))
                {
                    yield return jobject;
                }
            }
        }

        public IEnumerable<Newtonsoft.Json.Linq.JObject> GetBatchEntries(int company)
        {
            // Because this is an iterator, the connection opens on the first MoveNext and is
            // disposed only when enumeration ends or the enumerator is disposed.
            using (var connection = GetOpenConnection())
            {
                var customFieldParameters = new Dictionary<string, object>()
                {
                    { "@Co" , company}
                };

                IEnumerable<Newtonsoft.Json.Linq.JObject> compiledResults;
                compiledResults = connection.QueryForJObjectWithCustomFields(BatchSql, customFieldParameters, null, null, null, null, 60);
                // No trimming map is passed for the header query on this path, unlike
                // GetBatchEntry.
                compiledResults = JoinParentAndChildren(compiledResults, new ChildForJoin()
                {
                    ParentPropertyNameToCreate = "MiscDistributions",
                    Child = connection.QueryForJObjectWithCustomFields(MiscSql, customFieldParameters, null, null, null, null, 60),
                    Match = (p, c) => Newtonsoft.Json.Linq.JToken.DeepEquals(p["Co"], c["Co"]) && Newtonsoft.Json.Linq.JToken.DeepEquals(p["Mth"], c["Mth"]) && Newtonsoft.Json.Linq.JToken.DeepEquals(p["BatchId"], c["BatchId"]) && Newtonsoft.Json.Linq.JToken.DeepEquals(p["BatchSeq"], c["BatchSeq"]),
                    ChildPropertiesToRemove = new List<string>() { "Co", "Mth", "BatchId", "BatchSeq" }
                });
                foreach (var jobject in compiledResults)
                {
                    yield return jobject;
                }
            }

        }

        public Newtonsoft.Json.Linq.JObject GetBatchEntry(int? key = null)
        {
            using (var connection = GetOpenConnection())
            {
                var customFieldParameters = new Dictionary<string, object>()
                {
                    { "@KeyID" , key}
                };

                // Maps twelve header columns, current and old values, to TrimTrailingWhiteSpace;
                // only the header query gets this map, the misc query does not.
                var trimmedProperties = new Dictionary<string, Func<Newtonsoft.Json.Linq.JProperty, Newtonsoft.Json.Linq.JProperty>>()
                {
                    { "Contract", JPropertyExtensions.TrimTrailingWhiteSpace },
                    { "CustRef", JPropertyExtensions.TrimTrailingWhiteSpace },
                    { "CustPO", JPropertyExtensions.TrimTrailingWhiteSpace },
                    { "CMDeposit", JPropertyExtensions.TrimTrailingWhiteSpace },
                    { "PayTerms", JPropertyExtensions.TrimTrailingWhiteSpace },
                    { "oldCustRef", JPropertyExtensions.TrimTrailingWhiteSpace },
                    { "oldCustPO", JPropertyExtensions.TrimTrailingWhiteSpace },
                    { "oldCMDeposit", JPropertyExtensions.TrimTrailingWhiteSpace },
                    { "oldPayTerms", JPropertyExtensions.TrimTrailingWhiteSpace },
                    { "ReasonCode", JPropertyExtensions.TrimTrailingWhiteSpace },
                    { "oldReasonCode", JPropertyExtensions.TrimTrailingWhiteSpace },
                    { "oldContract", JPropertyExtensions.TrimTrailingWhiteSpace }
                };

                IEnumerable<Newtonsoft.Json.Linq.JObject> compiledResults;
                compiledResults = connection.QueryForJObjectWithCustomFields(BatchSqlWhereKey, customFieldParameters, null, null, trimmedProperties, null, 60);
                compiledResults = JoinParentAndChildren(compiledResults, new ChildForJoin()
                {
                    ParentPropertyNameToCreate = "MiscDistributions",
                    Child = connection.QueryForJObjectWithCustomFields(MiscSqlWhereKey, customFieldParameters, null, null, null, null, 60),
                    Match = (p, c) => Newtonsoft.Json.Linq.JToken.DeepEquals(p["Co"], c["Co"]) && Newtonsoft.Json.Linq.JToken.DeepEquals(p["Mth"], c["Mth"]) && Newtonsoft.Json.Linq.JToken.DeepEquals(p["BatchId"], c["BatchId"]) && Newtonsoft.Json.Linq.JToken.DeepEquals(p["BatchSeq"], c["BatchSeq"]),
                    ChildPropertiesToRemove = new List<string>() { "Co", "Mth", "BatchId", "BatchSeq" }
                });
                // ToList consumes the joined sequence inside the using block, before the
                // connection is disposed; if several headers shared a KeyID, only the first would
                // be returned.
                return compiledResults.ToList().FirstOrDefault();
            }
        }
    }
}
