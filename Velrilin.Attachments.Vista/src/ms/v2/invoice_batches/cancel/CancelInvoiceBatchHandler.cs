/*
 * Cancels MS Invoice batches by giving the shared cancel handler the MSIB table, the source, the
 * bspMSBatchClear procedure name and the cache paths for batches and batch entries. It also
 * overrides ClearBatch to run that procedure. ClearBatch takes Co, Mth and BatchId from the input
 * JSON, executes the procedure inside the caller's transaction, and returns the return code and
 * message unchanged.
 */
using PriviNia.Core;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ActionProcessor.BatchOperations;
using Velrilin.Attachments.Vista.ConfigModels;
using GnetLogger;
using System.Data;
using Dapper;

namespace Velrilin.Attachments.Vista.ms.v2.invoice_batches.cancel
{
    public class CancelInvoiceBatchHandler : BatchCancelHandlerBase
    {
        public CancelInvoiceBatchHandler(ViewpointSystemConfig systemConfig,
            ILogger logger,
            IOrganizationContext organizationContext) : 
            base(systemConfig, logger, organizationContext,
                "MSIB", "MS Invoice",
                "bspMSBatchClear", "ms/2/data/invoice_batches", "ms/2/data/inv_batch_entries", null)
        {
        }

        protected override (int, string) ClearBatch(JObject input, IDbConnection conn, IDbTransaction trans)
        {
            var parameters = new DynamicParameters();
            parameters.Add("@msco", input["Co"].Value<int>(), System.Data.DbType.Int32, System.Data.ParameterDirection.Input, null, null, null);
            parameters.Add("@mth", input["Mth"].Value<System.DateTime>(), System.Data.DbType.DateTime, System.Data.ParameterDirection.Input, null, null, null);
            parameters.Add("@batchid", input["BatchId"].Value<int>(), System.Data.DbType.Int32, System.Data.ParameterDirection.Input, null, null, null);
            // The output message holds at most 60 characters.
            parameters.Add("@msg", null, System.Data.DbType.String, System.Data.ParameterDirection.Output, 60);
            // ReturnValue captures the procedure's RETURN status, which is returned unchanged as
            // the first tuple item.
            parameters.Add("@rcode", null, System.Data.DbType.Int32, System.Data.ParameterDirection.ReturnValue);

            // Passing trans makes the clear part of the caller's transaction, so it commits or
            // rolls back with the rest of that work.
            var _ = conn.Execute("bspMSBatchClear", parameters, trans, commandType: CommandType.StoredProcedure);

            // Output and return values are only filled in after Execute has completed.
            var rCode = parameters.Get<int>("@rcode");
            var errMessage = parameters.Get<string>("@msg");

            return (rCode, errMessage);
        }
    }
}
