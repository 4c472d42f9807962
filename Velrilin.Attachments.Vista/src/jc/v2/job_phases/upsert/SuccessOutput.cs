/*
 * Response returned after a successful upsert, built by UpsertHandler from the script's rows: the
 * company and job, then one entry per phase with its key ID and insert-or-update marker, and under
 * it the cost types touched.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Velrilin.Attachments.Vista.jc.v2.job_phases.upsert
{
    public class SuccessOutput
    {
        [JsonProperty("JCCo")]
        public int JCCo;
        [JsonProperty("Job")]
        public string Job;
        [JsonProperty("Phases")]
        public List<PhasePoco> Phases;

        public class PhasePoco
        {
            [JsonProperty("Phase")]
            public string Phase;
            [JsonProperty("KeyID")]
            public long KeyID;
            [JsonProperty("InsOrUpd")]
            public string InsOrUpd;
            /// <summary>
            /// The handler leaves this null for a phase with no cost type rows, so the property is
            /// left out of the JSON instead of written as null.
            /// </summary>
            [JsonProperty("CostTypes", NullValueHandling = NullValueHandling.Ignore)]
            public List<CostTypePoco> CostTypes;

            public class CostTypePoco
            {
                [JsonProperty("CostType")]
                public int CostType;
                [JsonProperty("KeyID")]
                public long KeyID;
                [JsonProperty("InsOrUpd")]
                public string InsOrUpd;
            }
        }
    }
}
