/*
 * Reads the JCXB contract close batch entry rows for every configured company with one query and
 * streams them to the caller as JObjects. The company list from the squashed config is bound to a
 * single IN clause placeholder, and the connection stays open while rows are yielded.
 */
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.jc.v2.contract_cls_entries;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

namespace Velrilin.Attachments.Vista.jc.v2.contract_cls_entries
{
    public class ContractCloseBatchEntriesDataReader : DataReaderBase
    {
        // Fields to select from JCXB
        readonly string QUERY_CONTRACT_CLOSE_BATCH_ENTRIES = @"
            SELECT 
                Co,
                Mth,
                BatchId,
                Contract,
                Job,
                LastContractMth,
                LastJobMth,
                CloseDate,
                SoftFinal,
                CloseStatus,
                BatchSeq,
                KeyID,
                AutoClosePO,
                AutoCloseSL
            FROM JCXB (NOLOCK)
            WHERE Co IN (@Co)";

        public ContractCloseBatchEntriesDataReader(ViewpointSystemConfig systemConfig, ILogger logger) : base(systemConfig, logger) { }

        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            // Each company number is wrapped once, so companies 1 and 5 become two entries bound
            // to @Co.
            var inClauseValues = companyConfigSquashed.Companies.Select(value => new DbConnectionExtensions.InClauseValue() { Value = value }).ToList();
            // Because this is an iterator method, the connection is disposed only when enumeration
            // finishes or the caller disposes the enumerator.
            using (var jccoConn = GetOpenConnection())
            {
                var viewPointObjects = jccoConn.QueryForJObjectWithCustomFields(QUERY_CONTRACT_CLOSE_BATCH_ENTRIES, new Dictionary<string, object>() { { "@Co", inClauseValues } });

                foreach (var viewPointObject in viewPointObjects)
                {
                    yield return viewPointObject;
                }
            }
        }
    }
}
