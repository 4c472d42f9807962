/*
 * Cancels JC cost adjustment batches by configuring BatchCancelHandlerBase with table JCCB, source
 * "JC CostAdj", the bspJCBatchDelete procedure and the batch and entry routes. It supplies its own
 * clear step. ClearBatch runs that procedure inside the caller's transaction, using the batch key
 * taken from the input, and hands back the procedure's return code and message.
 */
using Dapper;
using GnetLogger;
using PriviNia.Core;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ActionProcessor.BatchOperations;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.jc.v2.cost_adj_batches.cancel;
using System;
using System.Data;

namespace Velrilin.Attachments.Vista.jc.v2.cost_adj_batches.cancel
{
    public class CostAdjBatchesCancel : BatchCancelHandlerBase
    {
        public CostAdjBatchesCancel(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext)
            : base(systemConfig, logger, organizationContext, 
                  "JCCB", 
                  source: "JC CostAdj",
                  "bspJCBatchDelete",
                  "jc/2/data/cost_adj_batches",
                  "jc/2/data/cost_adj_bat_entries",
                  batchClearParams: null)
        {
        }

        /// <summary>
        /// The input must hold Co, Mth and BatchId convertible to int, DateTime and int. A missing
        /// or unconvertible token makes its cast throw before the procedure runs.
        /// </summary>
        protected override (int, string) ClearBatch(JObject input, IDbConnection conn, IDbTransaction trans)
        {
            var parameters = new DynamicParameters();
            parameters.Add("@jcco", (int)input["Co"], DbType.Int32, ParameterDirection.Input);
            parameters.Add("@mth", (DateTime)input["Mth"], DbType.DateTime, ParameterDirection.Input);
            parameters.Add("@batchid", (int)input["BatchId"], DbType.Int32, ParameterDirection.Input);
            // The source is fixed here and matches the one given to the base constructor.
            parameters.Add("@source", "JC CostAdj", DbType.String, ParameterDirection.Input);
            // The procedure's error message output is sized to 60 characters.
            parameters.Add("@errmsg", null, DbType.String, ParameterDirection.Output, 60);
            parameters.Add("@rcode", null, DbType.Int32, ParameterDirection.ReturnValue);

            conn.Execute("bspJCBatchDelete", parameters, trans, commandType: CommandType.StoredProcedure);
            // The values are read only after Execute returns, because Dapper fills output and
            // return-value parameters once the command has run.
            return (parameters.Get<int>("@rcode"), parameters.Get<string>("@errmsg"));
        }
    }
}
