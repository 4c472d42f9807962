/*
 * Posts MS Invoice batches by giving PostActionHandlerBase the source, the MSIB table and the
 * cache paths, plus two procedure calls. Validate runs bspMSIBVal and Post runs bspMSIBPost. Both
 * take company, month and batch id from the Batch and read a 255-character output message. Both
 * report success only when the procedure's return status is 0. Neither passes a transaction, so
 * each runs directly on the connection it receives.
 */
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ConfigModels;
using GnetLogger;
using System.Data.SqlClient;
using PriviNia.Core;
using Velrilin.Attachments.Vista.shared;
using Dapper;
using System.Data;

namespace Velrilin.Attachments.Vista.ms.v2.invoice_batches.post
{
	//Ref for Invoice validation and posting docs https://help.viewpoint.com/en/8.2.6/csh/Content/bspMSIBVal.htm?cshid=4638
    public class PostInvoiceBatchHandler : PostActionHandlerBase
    {
        public PostInvoiceBatchHandler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext) : 
            base(systemConfig, logger, organizationContext, "MS Invoice", "MSIB", 
                "ms/2/data/invoice_batches", "ms/2/data/inv_batch_entries")
        {
        }

		//Ref for Invoice validation and posting docs https://help.viewpoint.com/en/8.2.6/csh/Content/bspMSIBVal.htm?cshid=4638
        protected override (bool, string) Validate(SqlConnection conn, Batch batch)
        {
			var parameters = new DynamicParameters();
			// The company parameter is @msco here but @co in Post. Each name has to match the
			// parameter declared by its own procedure.
			parameters.Add("@msco", batch.Co, DbType.Int32, ParameterDirection.Input, null, null, null);
			parameters.Add("@mth", batch.Mth, DbType.DateTime, ParameterDirection.Input, null, null, null);
			parameters.Add("@batchid", batch.BatchId, DbType.Int32, ParameterDirection.Input, null, null, null);
			parameters.Add("@errmsg", null, DbType.String, ParameterDirection.Output, 255);
			parameters.Add("@rcode", null, DbType.Int32, ParameterDirection.ReturnValue);

			conn.Execute("bspMSIBVal", parameters, commandType: CommandType.StoredProcedure);

			var rCode = parameters.Get<int>("@rcode");
			var errMessage = parameters.Get<string>("@errmsg");

			// A return status of 0 yields (true, message). Any other value, for example 1, yields
			// (false, message) with whatever text the procedure wrote to @errmsg.
			return (rCode == 0, errMessage);
        }

        //Ref for Invoice validation and posting docs https://help.viewpoint.com/en/8.2.6/csh/Content/bspMSIBPost.htm?cshid=7316
		protected override (bool, string) Post(SqlConnection conn, Batch batch, string postedDate)
		{
			var parameters = new DynamicParameters();
			parameters.Add("@co", batch.Co, DbType.Int32, ParameterDirection.Input, null, null, null);
			parameters.Add("@mth", batch.Mth, DbType.DateTime, ParameterDirection.Input, null, null, null);
			parameters.Add("@batchid", batch.BatchId, DbType.Int32, ParameterDirection.Input, null, null, null);
			// postedDate arrives as a string but is sent as DbType.DateTime, so it has to be in a
			// form that converts to a date.
			parameters.Add("@dateposted", postedDate, DbType.DateTime, ParameterDirection.Input, null, null, null);
			parameters.Add("@errmsg", null, DbType.String, ParameterDirection.Output, 255);
			parameters.Add("@rcode", null, DbType.Int32, ParameterDirection.ReturnValue);

			conn.Execute("bspMSIBPost", parameters, commandType: CommandType.StoredProcedure);

			var rCode = parameters.Get<int>("@rcode");
			var errMessage = parameters.Get<string>("@errmsg");

			return (rCode == 0, errMessage);
		}
    }
}
