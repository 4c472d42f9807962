/*
 * Looks up a tax ID's tax_level in PRX_TAX__TAX over ODBC with Dapper, returning the first row's
 * value, or null when no row matches.
 */
using Dapper;
using System.Data.Odbc;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.pr._1.employee_taxes
{
    public class EmployeeTaxUtils : IEmployeeTaxUtils
    {
        public string GetTaxLevel(string taxId, OdbcConnection connection)
        {
            // ?taxId? is Dapper's pseudo-positional form for ODBC: it binds the taxId member of
            // the argument object as a positional parameter.
            string cmd = "SELECT TOP 1 tax_level FROM PRX_TAX__TAX WHERE tax_id = ?taxId?";
            // A null tax ID is sent as an empty string.
            return connection.ExecuteScalar<string>(cmd, new { taxId = taxId ?? string.Empty });
        }
    }
}
