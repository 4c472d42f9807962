/*
 * Streams subcontract change-order batch entry rows (table SLCB) for every company in the squashed
 * company config, as JSON objects. A single query filters on the company list and orders rows by
 * Co, Mth, BatchId and BatchSeq. Trailing whitespace is trimmed from six code columns before each
 * row is yielded. Because the rows are yielded inside the using block, the connection stays open
 * until the caller finishes or disposes the enumeration.
 */
using static Velrilin.Attachments.Vista.DbConnectionExtensions;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ConfigModels;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Vista.CacheWriter;
using System.Data.SqlClient;
using Velrilin.Attachments.Vista.ExtensionMethods;

namespace Velrilin.Attachments.Vista.sl.v2.co_batch_entries
{
    public class DataReader : DataReaderBase
    {
        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger, CacheWriterObjectConfig config) : base(systemConfig, logger)
        {
        }

        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            using (var conn = GetOpenConnection())
            {
                // Each company number is wrapped as an InClauseValue so the whole list can be
                // bound to the single @Co_List parameter of the IN clause.
                var companyList = companyConfigSquashed.Companies.Select(a => new InClauseValue { Value = a }).ToList();

                // The keys in propertyOperations are column names; only SL, AppChangeOrder, UM and
                // their Old counterparts are trimmed, and every other column is returned as read.
                var result = conn.QueryForJObjectWithCustomFields(
                    @"SELECT *
                        FROM SLCB WITH (NOLOCK)
                        WHERE Co IN (@Co_List)
                        ORDER BY Co, Mth, BatchId, BatchSeq", new Dictionary<string, object>
                    {
                        {"@Co_List", companyList}
                    },
                    propertyOperations: new Dictionary<string, Func<JProperty, JProperty>>
                    {
                        {"SL", x => x.TrimTrailingWhiteSpace()},
                        {"AppChangeOrder", x => x.TrimTrailingWhiteSpace()},
                        {"UM", x => x.TrimTrailingWhiteSpace()},
                        {"OldSL", x => x.TrimTrailingWhiteSpace()},
                        {"OldAppChangeOrder", x => x.TrimTrailingWhiteSpace()},
                        {"OldUM", x => x.TrimTrailingWhiteSpace()}
                    }
                );

                // Rows are yielded one at a time, so the query results are consumed only as the
                // caller enumerates.
                foreach (var jObject in result)
                {
                    yield return jObject;
                }
            }
        }
    }
}
