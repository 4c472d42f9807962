/*
 * Reads PO Change batch header rows from the HQBC table for the cache writer, one company at a
 * time. GetViewpointObjects walks each company in the squashed company config and streams whatever
 * GetBatchObjects yields for that company. GetBatchObjects uses the all-batches query when no key
 * is given and the single-KeyID query when one is. Each row comes back as a JObject, with trailing
 * whitespace trimmed from its InUseBy and CreatedBy values.
 */
using System;
using System.Collections.Generic;
using GnetLogger;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.ExtensionMethods;
using Velrilin.Attachments.Vista.shared;
using PriviNia.Core.SystemInterface;

namespace Velrilin.Attachments.Vista.po.v2.co_batches
{
    public class DataReader : BatchDataReaderBase
    {
        /// <summary>
        /// Every PO Change batch for one company, read with NOLOCK and ordered by Co, Mth, BatchId
        /// so that output order is stable across reads.
        /// </summary>
        private static string PoChangeBatchSql = @"SELECT *
                        FROM HQBC WITH (NOLOCK)
                        WHERE Co = @Co
                        AND Source = 'PO Change'
                        ORDER BY Co, Mth, BatchId";
        private static string PoChangeBatchSqlWhereKeyId = @"SELECT *
                        FROM HQBC WITH (NOLOCK)
                        WHERE Co = @Co
                        AND KeyID = @Key
                        AND Source = 'PO Change'
                        ORDER BY Co, Mth, BatchId";

        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger, CacheWriterObjectConfig config) : base(systemConfig, logger, new string[] {"PO Change"})
        {
        }

        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            foreach (var company in companyConfigSquashed.Companies)
            {

                foreach (var jObj in GetBatchObjects(company))
                {
                    yield return jObj;
                }
            }
        }

        public IEnumerable<JObject> GetBatchObjects(int company, long? keyId = null)
        {
            var sqlStatement = keyId == null ? PoChangeBatchSql : PoChangeBatchSqlWhereKeyId;

            //Create parameters
            var param = new Dictionary<string, object>
            {
                {"@Co", company}
            };

            //Add the batch key if applicable
            if (keyId != null)
                param.Add("@Key", keyId);

            // As an iterator, this opens the connection only when enumeration begins. The
            // connection is disposed when enumeration finishes or the caller stops early.
            using (var conn = GetOpenConnection())
            {
                // The two trim operations make InUseBy and CreatedBy match the TrimEnd applied by
                // the add handler before it writes cache changes.
                var output = conn.QueryForJObjectWithCustomFields(sqlStatement, param,
                    propertyOperations: new Dictionary<string, Func<JProperty, JProperty>>()
                    {
                        {"InUseBy", JPropertyExtensions.TrimTrailingWhiteSpace},
                        {"CreatedBy", JPropertyExtensions.TrimTrailingWhiteSpace},
                    });


                foreach (var item in output)
                {
                    yield return item;
                }
            }
        }
    }
}
