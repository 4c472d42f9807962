/*
 * Cancels a material sales ticket batch. The base handler is given the MSTB table, the "MS
 * Tickets" source, the clear procedure name, and the cache paths for batches and batch entries.
 * This class only runs the clear procedure, and returns its return code and message for the base
 * class to act on.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Data;
using Dapper;
using Velrilin.Core;
using Velrilin.Attachments.Vista.ActionProcessor.BatchOperations;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.JsonUtilities.ActionModels;
using GnetLogger;
using PriviNia.Core;

namespace Velrilin.Attachments.Vista.ms.v2.ticket_batches.cancel
{
    public class CancelTicketBatchHandler : BatchCancelHandlerBase
    {
        public CancelTicketBatchHandler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext)
            : base(systemConfig, logger, organizationContext, "MSTB", "MS Tickets", "bspMSBatchClear", 
                "ms/2/data/ticket_batches", "ms/2/data/ticket_batch_entries")
        {
        }

        /// <summary>
        /// Co, Mth and BatchId are read from the input and converted to int, DateTime and int. The
        /// procedure runs on the caller's connection and transaction, so the clear is committed or
        /// rolled back together with the rest of the cancel.
        /// </summary>
        protected override (int, string) ClearBatch(JObject input, IDbConnection conn, IDbTransaction trans)
        {
            var parameters = new DynamicParameters();
            parameters.Add("@msco", input["Co"].Value<int>(), DbType.Int32, ParameterDirection.Input);
            parameters.Add("@mth", input["Mth"].Value<DateTime>(), DbType.DateTime, ParameterDirection.Input);
            parameters.Add("@batchid", input["BatchId"].Value<int>(), DbType.Int32, ParameterDirection.Input);
            // The procedure's message comes back in this output parameter, sized to 60 characters.
            parameters.Add("@msg", dbType: DbType.String, direction: ParameterDirection.Output, size: 60);
            // The procedure's return value is captured here, and it can be read only after Execute
            // completes.
            parameters.Add("@rcode", dbType: DbType.Int32, direction: ParameterDirection.ReturnValue);
            
            conn.Execute("bspMSBatchClear", parameters, trans, commandType: CommandType.StoredProcedure);
            
            var returnCode = parameters.Get<int>("@rcode");
            var message = parameters.Get<string>("@msg");
            return (returnCode, message);
        }
    }
}
