/*
 * Looks up a tax level string for a tax id, using an ODBC connection supplied by the caller.
 */
using System.Data.Odbc;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.pr._1.employee_taxes
{
    public interface IEmployeeTaxUtils
    {
        string GetTaxLevel(string taxId, OdbcConnection connection);
    }
}
