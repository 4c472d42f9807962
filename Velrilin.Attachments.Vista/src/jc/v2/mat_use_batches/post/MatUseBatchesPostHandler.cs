/*
 * Validates and posts JC material-use batches by calling bspJCCBVal and bspJCCBPost with the batch
 * header parameters. The base handler decides when each one runs. Each call reports success only
 * when the procedure returns 0, and it passes back the procedure's @errmsg.
 */
using System.Data;
using System.Data.SqlClient;
using Dapper;
using GnetLogger;
using PriviNia.Core;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.shared;

namespace Velrilin.Attachments.Vista.jc.v2.mat_use_batches.post
{
    public class MatUseBatchesPostHandler : PostActionHandlerBase
    {
        public MatUseBatchesPostHandler(
            ViewpointSystemConfig systemConfig,
            ILogger logger,
            IOrganizationContext organizationContext)
            : base(systemConfig,
                   logger,
                   organizationContext,
                   "JC MatUse",
                   "JCCB",
                   "jc/2/data/mat_use_batches",
                   "jc/2/data/mat_use_bat_entries")
        { }

        /// <summary>
        /// Runs bspJCCBVal on the header parameters alone, with no posting date.
        /// </summary>
        protected override (bool, string) Validate(SqlConnection conn, Batch batch)
        {
            DynamicParameters dynamicParameters = GetBatchHeaderParameters(batch);
            // @errmsg is an output parameter capped at 60 characters, and the procedure's return
            // value is captured as @rcode.
            dynamicParameters.Add("@errmsg", dbType: DbType.String, direction: ParameterDirection.Output, size: 60);
            dynamicParameters.Add("@rcode", dbType: DbType.Int32, direction: ParameterDirection.ReturnValue);
            conn.Execute("bspJCCBVal", dynamicParameters, commandType: CommandType.StoredProcedure);

            // Output and return values can only be read after Execute has finished.
            var rcode = dynamicParameters.Get<int>("@rcode");
            var errmsg = dynamicParameters.Get<string>("@errmsg");

            return (rcode == 0, errmsg);
        }

        protected override (bool, string) Post(SqlConnection conn, Batch batch, string postedDate)
        {
            DynamicParameters dynamicParameters = GetBatchHeaderParameters(batch);
            dynamicParameters.Add("@dateposted", postedDate, dbType: DbType.DateTime, direction: ParameterDirection.Input);
            dynamicParameters.Add("@errmsg", dbType: DbType.String, direction: ParameterDirection.Output, size: 60);
            dynamicParameters.Add("@rcode", dbType: DbType.Int32, direction: ParameterDirection.ReturnValue);
            conn.Execute("bspJCCBPost", dynamicParameters, commandType: CommandType.StoredProcedure);

            var rcode = dynamicParameters.Get<int>("@rcode");
            var errmsg = dynamicParameters.Get<string>("@errmsg");

            return (rcode == 0, errmsg);
        }
    }
}
