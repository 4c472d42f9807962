/*
 * Validates and posts a PO receipt batch through two stored procedures, bspPORBVal and
 * bspPORBPost. Both calls use the batch header parameters built by the base class, plus the
 * source, an error-message output and the return code. Each call reports success only when the
 * return code is 0, paired with whatever message the procedure set.
 */
using Dapper;
using GnetLogger;
using PriviNia.Core;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.shared;
using System.Data.SqlClient;

namespace Velrilin.Attachments.Vista.po.v2.receipt_batches.post
{
    public class PostReceiptBatchHandler : PostActionHandlerBase
    {
        public PostReceiptBatchHandler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext)
            : base(systemConfig, logger, organizationContext, "PO Receipt", "PORB", "po/2/data/receipt_batches", "po/2/data/receipt_bat_entries") { }

        /// <summary>
        ///     Execute bspPORBVal
        /// </summary>
        protected override (bool, string) Validate(SqlConnection conn, Batch batch)
        {
            var parameters = GetBatchHeaderParameters(batch);
            // Source is sent with a length of 60 here, while Post sends it without a size.
            parameters.Add("@source", Source, System.Data.DbType.String, System.Data.ParameterDirection.Input, 60);
            parameters.Add("@errmsg", null, System.Data.DbType.String, System.Data.ParameterDirection.Output, 255);
            parameters.Add("@rcode", null, System.Data.DbType.Int32, System.Data.ParameterDirection.ReturnValue);

            // This call runs on the connection without a transaction, unlike the clear call in the
            // cancel handler.
            conn.Execute("bspPORBVal", parameters, commandType: System.Data.CommandType.StoredProcedure);
            var rcode = parameters.Get<int>("@rcode");
            var errmsg = parameters.Get<string>("@errmsg");

            return (rcode == 0, errmsg);
        }

        /// <summary>
        ///     bspPORBPost
        /// </summary>
        protected override (bool, string) Post(SqlConnection conn, Batch batch, string postedDate)
        {
            var parameters = GetBatchHeaderParameters(batch);

            // postedDate arrives as text but is typed DbType.DateTime, so it is converted when the
            // command runs, and text that does not convert raises an error at that point.
            parameters.Add("@dateposted", postedDate, System.Data.DbType.DateTime, System.Data.ParameterDirection.Input);
            parameters.Add("@source", Source, System.Data.DbType.String, System.Data.ParameterDirection.Input);
            parameters.Add("@errmsg", null, System.Data.DbType.String, System.Data.ParameterDirection.Output, 255);
            parameters.Add("@rcode", null, System.Data.DbType.Int32, System.Data.ParameterDirection.ReturnValue);

            conn.Execute("bspPORBPost", parameters, commandType: System.Data.CommandType.StoredProcedure);
            var rcode = parameters.Get<int>("@rcode");
            var errmsg = parameters.Get<string>("@errmsg");

            // A nonzero return code gives false along with @errmsg, which may be null when the
            // procedure sets no message.
            return (rcode == 0, errmsg);
        }
    }
}
