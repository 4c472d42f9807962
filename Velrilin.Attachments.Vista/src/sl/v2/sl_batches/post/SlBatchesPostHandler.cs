/*
 * Validates and posts SL batches through stored procedures, with the base post handler supplying
 * the flow and the cache endpoints for batches and entries. Each override builds the batch header
 * parameters, adds "SL Entry" as the source, and reads back a 60-character error message and the
 * return code.
 */
using System;
using System.Data.SqlClient;
using GnetLogger;
using PriviNia.Core;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Core;
using Velrilin.Attachments.Vista.shared;
using Dapper;
using System.Data;

namespace Velrilin.Attachments.Vista.sl.v2.sl_batches.post
{
    public class SlBatchesPostHandler : PostActionHandlerBase
    {
        public SlBatchesPostHandler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext) 
            : base(systemConfig,
                  logger,
                  organizationContext,
                  "SL Entry",
                  "SLHB",
                  "sl/2/data/sl_batches",
                  "sl/2/data/sl_batch_entries")
        {
        }

        /// <summary>
        /// Runs bspSLHBVal on the given connection with no transaction. It returns true only when
        /// the return code is 0, together with whatever message the procedure wrote.
        /// </summary>
        protected override (bool, string) Validate(SqlConnection conn, Batch batch)
        {
            var p = GetBatchHeaderParameters(batch);
            p.Add("@source", "SL Entry", DbType.String, ParameterDirection.Input);
            p.Add("@errmsg", dbType: DbType.String, direction: ParameterDirection.Output, size: 60);
            p.Add("@rcode", dbType: DbType.Int32, direction: ParameterDirection.ReturnValue);
            conn.Execute("bspSLHBVal", p, commandType: CommandType.StoredProcedure);
            int rcode = p.Get<int>("@rcode");
            string errorMessage = p.Get<string>("@errmsg");
            
            return (rcode == 0, errorMessage);
        }

        /// <summary>
        /// Same result rule as Validate, but through bspSLHBPost. The posted date arrives as a
        /// string and is sent with DbType.DateTime.
        /// </summary>
        protected override (bool, string) Post(SqlConnection conn, Batch batch, string postedDate)
        {
            var p = GetBatchHeaderParameters(batch);
            p.Add("@dateposted", postedDate, DbType.DateTime, ParameterDirection.Input);
            p.Add("@source", "SL Entry", DbType.String, ParameterDirection.Input);
            p.Add("@errmsg", dbType: DbType.String, direction: ParameterDirection.Output, size: 60);
            p.Add("@rcode", dbType: DbType.Int32, direction: ParameterDirection.ReturnValue);
            conn.Execute("bspSLHBPost", p, commandType: CommandType.StoredProcedure);
            return (p.Get<int>("@rcode") == 0, p.Get<string>("@errmsg"));
        }
    }
}
