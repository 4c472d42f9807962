/*
 * Declares adding a job cost for an invoice transaction inside the caller's SQL transaction,
 * returning a long value.
 */
using Velrilin.Attachments.Sage100.SystemInterfaces.pm._2.job_costs;
using System.Data.SqlClient;

namespace Velrilin.Attachments.Sage100.pm.v2.job_costs
{
    public interface IJobCostsDataWriter
    {
        long CreateJobCostForApInvoiceTransaction(SqlConnection conn, SqlTransaction trans, InvoiceJobCostAddRequest apInvoiceJobCost);
    }
}
