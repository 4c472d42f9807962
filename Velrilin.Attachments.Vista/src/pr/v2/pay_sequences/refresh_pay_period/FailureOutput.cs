/*
 * Failure result of the pay period refresh action. It extends the shared action failure output
 * with counts of added, changed and removed records, serialized under lowercase JSON names.
 */
using Newtonsoft.Json;
using Velrilin.Attachments.Vista.shared_schema;

namespace Velrilin.Attachments.Vista.pr.v2.pay_sequences.refresh_pay_period
{
    /// <summary>
    ///  FailureOutput model
    ///</summary>	
    public class FailureOutput : ActionFailureOutput
    {
        [JsonProperty("added")]
        public int added { get; set; }

        [JsonProperty("changed")]
        public int changed { get; set; }

        [JsonProperty("removed")]
        public int removed { get; set; }

    }
}
