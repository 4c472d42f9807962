/*
 * Helpers for saving an AR job. One fills in a missing name or short name from the stored actrec
 * row; the other checks that neither value is already used by a different actrec record.
 * Validation gathers every conflict and returns them together in one error response, or null when
 * none is found.
 */
using Dapper;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Sage100.SystemInterfaces.ar._2.job_types;
using Velrilin.Attachments.Sage100.SystemInterfaces.ar._2.jobs._Models;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;

namespace Velrilin.Attachments.Sage100.SystemInterfaces.ar._2.jobs
{
    internal static class JobServices
    {
        public static async Task<ActionErrorResponseV1> ValidateAsync(JobRequest job, SqlConnection connection)
        {
            var errors = new List<ActionError>();
            object result;
            // The ORDER BY makes ExecuteScalarAsync return the lowest matching recnum: if records
            // 12 and 40 both hold the name, the error cites 12. The RecNum <> @Param1 test keeps
            // the job's own row from counting as a clash.
            const string findAccountbyName = "Select actrec.recnum from actrec Where (RecNum <> @Param1 OR RecNum is null) AND (UPPER(jobnme) = @Param2) ORDER BY actrec.recnum";
            result = await connection.ExecuteScalarAsync(findAccountbyName, new { Param1 = job.JobId, Param2 = job.Name });
            if (result != null)
            {
                errors.Add(new ActionError { Text = $"Unable to save: Matching Name on record {result}" });
            }
            const string findAccountbyShortName = "Select actrec.recnum from actrec Where (RecNum <> @Param1 OR RecNum is null) AND (UPPER(shtnme) = @Param2) ORDER BY actrec.recnum";
            result = await connection.ExecuteScalarAsync(findAccountbyShortName, new { Param1 = job.JobId, Param2 = job.ShortName });
            if (result != null)
            {
                errors.Add(new ActionError { Text = $"Unable to save: Matching Short Name on record {result}" });
            }
            // Both checks have run by this point, so a request that clashes on both name and short
            // name gets two errors in one response.
            if (errors.Any())
            {
                return new ActionErrorResponseV1 { Code = "Unexpected Error", Errors = errors };
            }
            return null;
        }

        public static async Task LoadNameAndShortNameAsync(JobRequest job, SqlConnection connection)
        {
            // When both values are already set, no query is made. Otherwise only the empty values
            // are overwritten, and a JobId with no actrec row leaves the job unchanged.
            if (string.IsNullOrEmpty(job.Name) || string.IsNullOrEmpty(job.ShortName))
            {
                var result = await connection.QuerySingleOrDefaultAsync<object>("Select actrec.jobnme, actrec.shtnme from actrec Where RecNum = @JobId", new { job.JobId });
                if (result == null)
                {
                    return;
                }
                var json = JObject.FromObject(result);
                if (string.IsNullOrEmpty(job.Name))
                {
                    job.Name = json["jobnme"].Value<string>();
                }
                if (string.IsNullOrEmpty(job.ShortName))
                {
                    job.ShortName = json["shtnme"].Value<string>();
                }
            }
        }
    }
}
