/*
 * Row shape returned by the job phase upsert script: one row per affected phase, or per phase and
 * cost type pair, with each key ID and an insert-or-update marker. CostType and jcch_KeyID are
 * nullable because a row may carry a phase with no cost type.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;

namespace Velrilin.Attachments.Vista.jc.v2.job_phases.upsert
{
    class SqlResult
    {
        [JsonProperty("JCCo")]
        public int JCCo;
        [JsonProperty("Job")]
        public string Job;
        [JsonProperty("PhaseGroup")]
        public int PhaseGroup;
        [JsonProperty("Phase")]
        [MaxLength(20)]
        public string Phase;
        [JsonProperty("jcjp_KeyID")]
        public Int64 jcjp_KeyID;
        [JsonProperty("CostType")]
        public int? CostType;
        [JsonProperty("jcch_KeyID")]
        public Int64? jcch_KeyID;
        [JsonProperty("jcjp_InsOrUpd")]
        public string jcjp_InsOrUpd;
        [JsonProperty("jcch_InsOrUpd")]
        public string jcch_InsOrUpd;
    }
}
