/*
 * Validates and posts JC cost adjustment batches for PostActionHandlerBase, which is configured
 * with source "JC CostAdj", table JCCB and the batch and entry routes. Validate calls bspJCCBVal
 * and Post calls bspJCCBPost. Both start from the parameters built by GetBatchHeaderParameters and
 * add a 255-character error message output and a return code. Each turns a return code of 0 into
 * success and passes the procedure's message back unchanged.
 */
using Dapper;
using GnetLogger;
using PriviNia.Core;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ActionProcessor.Model;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.FormTooling;
using Velrilin.Attachments.Vista.shared;
using System;
using System.Data;
using System.Data.SqlClient;

namespace Velrilin.Attachments.Vista.jc.v2.cost_adj_batches.post
{
    public class CostAdjBatchesPost : PostActionHandlerBase
    {
        public CostAdjBatchesPost(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext)
            : base(systemConfig, logger, organizationContext, 
                  source: "JC CostAdj",
                  "JCCB", 
                  "jc/2/data/cost_adj_batches", 
                  "jc/2/data/cost_adj_bat_entries")
        {
        }

        /// <summary>
        /// Any nonzero return code yields false, paired with whatever message the procedure wrote.
        /// </summary>
        protected override (bool, string) Validate(SqlConnection conn, Batch batch)
        {
            var parameters = GetBatchHeaderParameters(batch);
            parameters.Add("@errmsg", null, DbType.String, ParameterDirection.Output, 255);
            parameters.Add("@rcode", null, DbType.Int32, ParameterDirection.ReturnValue);

            // No transaction is passed to this call or to the one in Post, unlike ClearBatch in
            // the cancel handler.
            conn.Execute("bspJCCBVal", parameters, commandType: CommandType.StoredProcedure);

            return (parameters.Get<int>("@rcode") == 0, parameters.Get<string>("@errmsg"));
        }

        /// <summary>
        /// The result follows the same rule as Validate, but the procedure also receives the
        /// posting date.
        /// </summary>
        protected override (bool, string) Post(SqlConnection conn, Batch batch, string postedDate)
        {
            var parameters = GetBatchHeaderParameters(batch);
            // postedDate arrives as a string but is declared as DbType.DateTime, so it must be
            // text the provider can convert to a date.
            parameters.Add("@dateposted", postedDate, DbType.DateTime, ParameterDirection.Input); 
            parameters.Add("@errmsg", null, DbType.String, ParameterDirection.Output, 255);
            parameters.Add("@rcode", null, DbType.Int32, ParameterDirection.ReturnValue);

            conn.Execute("bspJCCBPost", parameters, commandType: CommandType.StoredProcedure);

            return (parameters.Get<int>("@rcode") == 0, parameters.Get<string>("@errmsg"));
        }
    }
}
