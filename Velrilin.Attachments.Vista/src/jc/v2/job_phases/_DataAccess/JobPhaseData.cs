/*
 * Reads one job phase row from JCJP by company, job, phase group and phase inside the caller's
 * transaction, and returns it as a JObject, or null when no row matches.
 */
using Dapper;
using Newtonsoft.Json.Linq;
using System.Data;


namespace Velrilin.Attachments.Vista.jc.v2.job_phases._DataAccess
{
    public class JobPhaseData
    {
        public JObject GetJobPhase(int pmco, string project, int phaseGroup, string phase, IDbTransaction transaction)
        {
            // Dapper's QuerySingleOrDefault throws if more than one row matches the four key
            // values.
            var jobPhase = transaction.Connection.QuerySingleOrDefault(
                @"SELECT * FROM JCJP WITH(NOLOCK) WHERE JCCo = @JCCo AND Job = @Job AND PhaseGroup = @PhaseGroup AND Phase = @Phase",
                new
                {
                    JCCo = pmco,
                    Job = project,
                    PhaseGroup = phaseGroup,
                    Phase = phase
                },
                transaction);

            return jobPhase == null ? null : JObject.FromObject(jobPhase);
        }
    }
}
