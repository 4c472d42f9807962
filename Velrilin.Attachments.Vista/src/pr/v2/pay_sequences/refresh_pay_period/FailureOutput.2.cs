/*
 * Failure result for the pay period refresh that extends the shared action failure output with
 * added, changed and removed record counts under lowercase JSON names.
 */
using Newtonsoft.Json;
using Velrilin.Attachments.Vista.shared_schema;

namespace Velrilin.Attachments.Vista.pr.v2.pay_sequences.refresh_pay_period
{
    public class FailureOutput: ActionFailureOutput
    {
        [JsonProperty("added")]
        public int added { get; set; }

        [JsonProperty("changed")]
        public int changed { get; set; }

        [JsonProperty("removed")]
        public int removed { get; set; }
    }
}
