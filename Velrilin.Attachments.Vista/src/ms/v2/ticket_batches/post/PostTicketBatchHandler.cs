/*
 * Checks and posts a material sales ticket batch with two stored procedures: bspMSTBVal to
 * validate and bspMSTBPost to post. The base handler is given the "MS Tickets" source, the MSTB
 * table and the cache paths for batches and batch entries. Each method turns the procedure's
 * return value into a success flag, where 0 means success, and passes back the procedure's error
 * message.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Velrilin.Core;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.shared;
using Velrilin.Attachments.JsonUtilities.ActionModels;
using Dapper;
using GnetLogger;
using PriviNia.Core;

namespace Velrilin.Attachments.Vista.ms.v2.ticket_batches.post
{
    public class PostTicketBatchHandler : PostActionHandlerBase
    {
        public PostTicketBatchHandler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext)
            : base(systemConfig, logger, organizationContext, "MS Tickets", "MSTB", "ms/2/data/ticket_batches",
                "ms/2/data/ticket_batch_entries")
        {
        }

        /// <summary>
        /// Company, month and batch id come from the Batch object. The call is made on the
        /// connection without an explicit transaction.
        /// </summary>
        protected override (bool, string) Validate(SqlConnection conn, Batch batch)
        {
            var parameters = new DynamicParameters();
            parameters.Add("@msco", batch.Co, DbType.Int32, ParameterDirection.Input);
            parameters.Add("@mth", batch.Mth, DbType.DateTime, ParameterDirection.Input);
            parameters.Add("@batchid", batch.BatchId, DbType.Int32, ParameterDirection.Input);
            // The error text is captured in this output parameter, up to 255 characters.
            parameters.Add("@errmsg", dbType: DbType.String, direction: ParameterDirection.Output, size:255);
            parameters.Add("@rcode", dbType: DbType.Int32, direction: ParameterDirection.ReturnValue);
            
            conn.Execute("bspMSTBVal", parameters, commandType: CommandType.StoredProcedure);

            var validationReturnCode = parameters.Get<int>("@rcode");
            var message = parameters.Get<string>("@errmsg");
            // Only a return code of exactly 0 counts as valid. Any other code returns false
            // together with the procedure's message.
            return (validationReturnCode == 0, message);
        }

        protected override (bool, string) Post(SqlConnection conn, Batch batch, string postedDate)
        {
            var parameters = new DynamicParameters();
            parameters.Add("@co", batch.Co, DbType.Int32, ParameterDirection.Input);
            parameters.Add("@mth", batch.Mth, DbType.DateTime, ParameterDirection.Input);
            parameters.Add("@batchid", batch.BatchId, DbType.Int32, ParameterDirection.Input);
            // The posted date arrives as a string but is sent as DbType.DateTime, so ADO.NET
            // converts it when the command runs.
            parameters.Add("@dateposted", postedDate, DbType.DateTime, ParameterDirection.Input);
            parameters.Add("@errmsg", dbType: DbType.String, direction: ParameterDirection.Output, size:255);
            parameters.Add("@rcode", dbType: DbType.Int32, direction: ParameterDirection.ReturnValue);
            
            conn.Execute("bspMSTBPost", parameters, commandType: CommandType.StoredProcedure);

            var postingReturnCode = parameters.Get<int>("@rcode");
            var message = parameters.Get<string>("@errmsg");
            // Success again means a return value of exactly 0. The message is returned in either
            // case.
            return (postingReturnCode == 0, message);
        }
    }
}
