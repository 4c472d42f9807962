/*
 * Validates and posts PO Change batches by calling the stored procedures bspPOCBVal and
 * bspPOCBPost through Dapper, on a connection passed in by the base class. Each method starts from
 * the base's batch header parameters and adds the source, an output error message and the return
 * code. It reports success only when the procedure returns 0, and it passes back whatever message
 * the procedure wrote. The base is given both the batch and the batch-entry cache paths.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Dapper;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.ApiClient;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.shared;

namespace Velrilin.Attachments.Vista.po.v2.co_batches.post
{
    public class CoBatchesPostHandler : PostActionHandlerBase
    {
        public CoBatchesPostHandler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext) : base(systemConfig, logger, organizationContext,
            "PO Change", "POCB", "po/2/data/co_batches", "po/2/data/co_batch_entries")
        {
        }

        protected override (bool, string) Validate(SqlConnection conn, Batch batch)
        {
            var batchParams = GetBatchHeaderParameters(batch);
            // String output parameters need an explicit size; 255 is the longest error message
            // that can come back.
            batchParams.Add("@source", Source, DbType.String, ParameterDirection.Input, 60);
            batchParams.Add("@errmsg", null, DbType.String, ParameterDirection.Output, 255);
            // ReturnValue captures the procedure's RETURN status. It can be read only after
            // Execute completes.
            batchParams.Add("@rcode", null, DbType.Int32, ParameterDirection.ReturnValue);

            conn.Execute("bspPOCBVal", batchParams, commandType: CommandType.StoredProcedure);

            var status = batchParams.Get<int>("@rcode");

            var error = batchParams.Get<string>("@errmsg");

            // For example, a return code of 1 with errmsg "Batch locked" yields (false, "Batch
            // locked"), while a return code of 0 yields (true, null or any message set).
            return (status == 0, error);
        }

        protected override (bool, string) Post(SqlConnection conn, Batch batch, string postedDate)
        {
            var batchParams = GetBatchHeaderParameters(batch);
            // postedDate arrives as a string but is sent as a DateTime parameter, so the provider
            // must be able to convert it.
            batchParams.Add("@dateposted", postedDate, DbType.DateTime, ParameterDirection.Input);
            batchParams.Add("@source", Source, DbType.String, ParameterDirection.Input);
            batchParams.Add("@errmsg", null, DbType.String, ParameterDirection.Output, 255);
            batchParams.Add("@rcode", null, DbType.Int32, ParameterDirection.ReturnValue);

            conn.Execute("bspPOCBPost", batchParams, commandType: CommandType.StoredProcedure);

            var status = batchParams.Get<int>("@rcode");

            var error = batchParams.Get<string>("@errmsg");

            return (status == 0, error);
        }
    }
}
