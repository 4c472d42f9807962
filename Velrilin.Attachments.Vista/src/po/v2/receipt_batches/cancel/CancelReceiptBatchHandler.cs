/*
 * Cancels a PO receipt batch by running the bspPOBatchClear stored procedure inside the caller's
 * transaction. The base class receives the batch table, source, procedure name and data endpoints,
 * and ClearBatch supplies the procedure call itself.
 */
using Dapper;
using GnetLogger;
using PriviNia.Core;
using Velrilin.Attachments.Vista.ActionProcessor.BatchOperations;
using Velrilin.Attachments.Vista.ConfigModels;
using System;
using System.Data;
using Newtonsoft.Json.Linq;

namespace Velrilin.Attachments.Vista.po.v2.receipt_batches.cancel
{
    internal class CancelReceiptBatchHandler : BatchCancelHandlerBase
    {
        /// <inheritdoc />
        public CancelReceiptBatchHandler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext)
            : base(systemConfig, logger, organizationContext, "PORB", "PO Receipt", "bspPOBatchClear", "po/2/data/receipt_batches", "po/2/data/receipt_bat_entries", null)
        { }

        /// <inheritdoc />
        protected override (int, string) ClearBatch(JObject input, IDbConnection conn, IDbTransaction trans)
        {
            var parameters = new DynamicParameters();
            // Co, Mth and BatchId are read from the action's JSON input and converted to int,
            // DateTime and int.
            parameters.Add("@co", input["Co"].Value<int>(), DbType.Int32, ParameterDirection.Input);
            parameters.Add("@mth", input["Mth"].Value<DateTime>(), DbType.DateTime, ParameterDirection.Input);
            parameters.Add("@batchid", input["BatchId"].Value<int>(), DbType.Int32, ParameterDirection.Input);
            parameters.Add("@errmsg", null, DbType.String, ParameterDirection.Output, 60);
            // The procedure's return value comes back through @rcode and its message through
            // @errmsg, capped at 60 characters. Both are read only after Execute completes, and
            // the raw pair is returned without interpretation.
            parameters.Add("@rcode", null, DbType.Int32, ParameterDirection.ReturnValue);

            conn.Execute("bspPOBatchClear", parameters, trans, commandType: CommandType.StoredProcedure);
            var rCode = parameters.Get<int>("@rcode");
            var errMsg = parameters.Get<string>("@errmsg");

            return (rCode, errMsg);
        }

    }
}
