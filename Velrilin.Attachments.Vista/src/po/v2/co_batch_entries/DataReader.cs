/*
 * Reads POCB rows for each configured company and streams them as JSON objects. The base class
 * calls GetViewpointObjects, which walks the companies in order and hands each one to
 * GetCoBatchEntries. GetCoBatchEntries can also be called directly with a key, which narrows one
 * company's rows to a single KeyID. Results are lazy, so each query runs only when enumeration
 * reaches it.
 */
using System.Collections.Generic;
using System.Dynamic;
using System.Data.SqlClient;
using Dapper;
using GnetLogger;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.ExtensionMethods;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.shared.data_reader;

namespace Velrilin.Attachments.Vista.po.v2.co_batch_entries
{
    public class DataReader : DataReaderBase
    {
        /// <summary>
        /// Ordering by Co, Mth, BatchId, BatchSeq makes each company's rows come out in batch
        /// sequence order.
        /// </summary>
        const string CoEntrySql =
            @"SELECT *
                        FROM POCB WITH (NOLOCK)
                        WHERE Co = @Co
                        ORDER BY Co, Mth, BatchId, BatchSeq";

        /// <summary>
        /// Same query narrowed by KeyID, with the same ordering, used only when a key is supplied.
        /// </summary>
        const string CoEntrySqlWhereKey =
            @"SELECT *
                        FROM POCB WITH (NOLOCK)
                        WHERE Co = @Co
                        AND KeyID = @Key
                        ORDER BY Co, Mth, BatchId, BatchSeq";

        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger, CacheWriterObjectConfig config) : base(systemConfig, logger)
        {
        }

        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            // Companies are handled one after another, and each one's connection is disposed
            // inside GetCoBatchEntries once its rows are exhausted, so this loop holds at most one
            // connection at a time.
            foreach (var company in companyConfigSquashed.Companies)
            {
                var coEntries = GetCoBatchEntries(company);

                foreach (var coEntry in coEntries)
                {
                    yield return coEntry;
                }
            }
        }

        public IEnumerable<JObject> GetCoBatchEntries(int company, long? keyId = null)
        {
            // Because this is an iterator, the connection opens on the first MoveNext and stays
            // open until the caller finishes or disposes the enumeration.
            using (var conn = this.GetOpenConnection())
            {
                // Only null selects the company-wide query; any key value, including zero, selects
                // the KeyID filter.
                var query = keyId == null ? CoEntrySql : CoEntrySqlWhereKey;

                var queryParams = new Dictionary<string, dynamic>
                {
                    {"@Co", company}
                };

                // @Key is added only when the filtered query references it.
                if (keyId != null)
                {
                    queryParams.Add("@Key", keyId);
                }

                // The current and Old PO, ChangeOrder and UM columns are mapped to the
                // trailing-whitespace trim override.
                var coJsonObjects = conn.QueryForJObjectWithCustomFields(query, queryParams,
                    null,
                    null,
                    // Overrides for specific fields, by default all char/varchar/nvarchar/text fields
                    // will be trailing whitespace trimmed
                    new Dictionary<string, System.Func<JProperty, JProperty>>
                    {
                        {"PO", JPropertyExtensions.TrimTrailingWhiteSpace},
                        {"ChangeOrder", JPropertyExtensions.TrimTrailingWhiteSpace},
                        {"UM", JPropertyExtensions.TrimTrailingWhiteSpace},
                        {"OldPO", JPropertyExtensions.TrimTrailingWhiteSpace},
                        {"OldChangeOrder", JPropertyExtensions.TrimTrailingWhiteSpace},
                        {"OldUM", JPropertyExtensions.TrimTrailingWhiteSpace}
                    }
                );

                foreach (var item in coJsonObjects)
                {
                    yield return item;
                }
            }
        }
    }
}
