/*
 * Inserts a job cost row into the Sage 100 jobcst table for an AP invoice, inside a connection and
 * transaction owned by the caller, and returns the record number of the new row.
 */
using Dapper;
using GnetLogger;
using Velrilin.Attachments.Sage100.ConfigModels;
using Velrilin.Attachments.Sage100.SystemInterfaces.pm._2.job_costs;
using System.Data.SqlClient;

namespace Velrilin.Attachments.Sage100.pm.v2.job_costs
{
    public class JobCostsDataWriter : DataWriterBase, IJobCostsDataWriter
    {
	#region Create JobCost Scripts
        /// <summary>
        /// Two statements in one batch: the INSERT, then a SELECT of the recnum the table filled
        /// in, found by the _idnum just inserted and cast to bigint so ExecuteScalar&lt;long&gt;
        /// can read it.
        /// </summary>
        private const string CreateJobCostSql = @"Insert Into jobcst (_idnum,wrkord,jobnum,trnnum,dscrpt,trndte,entdte,actprd,srcnum,status,bllsts,phsnum,cstcde,csttyp,vndnum,cstamt,blgamt,lgrrec,usrnme,ntetxt,postyr) 
              values(@_idnum,@wrkord,@jobnum,@trnnum,@dscrpt,@trndte,@entdte,@actprd,@srcnum,@status,@bllsts,@phsnum,@cstcde,@csttyp,@vndnum,@cstamt,@blgamt,@lgrrec,@usrnme,@ntetxt,@postyr); 
              SELECT CAST([recnum] as bigint) FROM [jobcst] WHERE [_idnum] = @_idnum";
        #endregion	

        public JobCostsDataWriter(Sage100SystemConfig systemConfig, ILogger logger) 
            : base(systemConfig, logger)
        {

        }

        #region Pm Job Cost CRUD 

        /// <summary>
        /// GetNewIdNum and GetCurrentUser run on the same connection and transaction before the
        /// insert, so all three steps commit or roll back together; committing is left to the
        /// caller.
        /// </summary>
        public long CreateJobCostForApInvoiceTransaction(SqlConnection conn, SqlTransaction trans, InvoiceJobCostAddRequest apInvoiceJobCost)
        {
            var _idnum = GetNewIdNum(conn, trans);

            var currentUser = GetCurrentUser(conn, trans);

            // wrkord is always empty and srcnum is always the AP invoice source. entdte comes from
            // the local machine clock at insert time, not from the request's date.
            return conn.ExecuteScalar<long>(CreateJobCostSql, new
            {
                _idnum,
                wrkord = string.Empty,
                jobnum = apInvoiceJobCost.job_id,
                trnnum = apInvoiceJobCost.transaction_num,
                dscrpt = apInvoiceJobCost.description,
                trndte = apInvoiceJobCost.date,
                entdte = System.DateTime.Now.ToString("yyyy-MM-dd"),
                actprd = apInvoiceJobCost.posting_period,                
                srcnum = Sage100Sources.ApInvoice,
                status = apInvoiceJobCost.status,
                bllsts = apInvoiceJobCost.billing_status,
                phsnum = apInvoiceJobCost.phase_id,
                cstcde = apInvoiceJobCost.cost_code,
                csttyp = apInvoiceJobCost.cost_type,
                vndnum = apInvoiceJobCost.vendor_id,
                cstamt = apInvoiceJobCost.cost_amount,
                blgamt = apInvoiceJobCost.billing_amount,
                lgrrec = apInvoiceJobCost.link_id,
                usrnme = currentUser,
                ntetxt = apInvoiceJobCost.notes,                
                postyr = apInvoiceJobCost.posting_year
            }, transaction: trans);
        }

        #endregion	
    }
}
