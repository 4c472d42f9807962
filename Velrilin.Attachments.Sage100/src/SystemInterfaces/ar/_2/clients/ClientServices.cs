/*
 * Rejects a receivable client whose short name a reccln record already holds. ValidateAsync
 * returns an error response on a match, or null when saving may go ahead.
 */
using Dapper;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Sage100.SystemInterfaces.ar._2.clients._Models;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading.Tasks;

namespace Velrilin.Attachments.Sage100.SystemInterfaces.ar._2.clients
{
    internal static class ClientServices
    {
        public static async Task<ActionErrorResponseV1> ValidateAsync(ReceivableClientJson client, SqlConnection connection)
        {
            // UPPER on both sides makes the match case-insensitive. ExecuteScalarAsync returns the
            // first column of the first row, so a name held by records 12 and 40 reports 12.
            var existingClient = await connection.ExecuteScalarAsync(@"SELECT reccln.recnum FROM reccln WHERE (UPPER(shtnme) = UPPER(@ShortName)) ORDER BY reccln.recnum",
                new
                {
                    ShortName = client.Short_Name
                });

            if (existingClient != null)
            {
                return new ActionErrorResponseV1()
                {
                    Code = "Unexpected Error",
                    Errors = new List<ActionError>() { new ActionError
                    {
                        Text = $"Unable to save: Matching Name on record {existingClient}"
                    } }
                };
            }
            return null;
        }
    }
}
