/*
 * Carries the short and raw error text of a failed ODBC query, implementing
 * IOdbcQueryErrorResponse.
 */
using PriviNia.Partners.Sage300Cre.Odbc.Client;

namespace PriviNia.Partners.Sage300Cre.Models
{
    public class OdbcQueryFailure : Sage300CreBase, IOdbcQueryErrorResponse
    {
        public string OdbcShortErrorText { get; set; }
        public string OdbcRawErrorText { get; set; }
    }
}
