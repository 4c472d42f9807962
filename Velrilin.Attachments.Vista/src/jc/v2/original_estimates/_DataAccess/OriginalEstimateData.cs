using System.Collections.Generic;
using System.Data;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Velrilin.Attachments.Vista.jc.v2.original_estimates._DataAccess
{
    /// <summary>
    /// Reads the original estimate of a job phase cost type (JCCH), inside the caller's transaction.
    /// </summary>
    public class OriginalEstimateData
    {
        /// <summary>
        /// Returns the JCCH row of the job, phase and cost type, or null when there is none.
        /// </summary>
        public JObject GetOriginalEstimate(string jcco, string job, int phaseGroup, string phase, int costType, IDbTransaction transaction)
        {
            return transaction.Connection.QueryForJObjectWithCustomFields(@"
                SELECT *
                FROM JCCH WITH (NOLOCK)
                WHERE JCCo = @JCCo AND Job = @Job AND PhaseGroup = @PhaseGroup AND Phase = @Phase AND CostType = @CostType",
                new Dictionary<string, object>
                {
                    { "@JCCo", jcco },
                    { "@Job", job },
                    { "@PhaseGroup", phaseGroup },
                    { "@Phase", phase },
                    { "@CostType", costType }
                },
                transaction: transaction).FirstOrDefault();
        }
    }
}
