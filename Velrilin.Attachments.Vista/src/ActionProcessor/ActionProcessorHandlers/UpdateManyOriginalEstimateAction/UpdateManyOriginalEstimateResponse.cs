/*
 * Response body for both outcomes. Job and Results are left out of the JSON when null. JCCo is a
 * long and is always written, so a critical failure that sets only Message still shows JCCo as 0.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Velrilin.Attachments.Vista.ActionProcessor.ActionProcessorHandlers.UpdateManyOriginalEstimateAction {
    public class UpdateManyOriginalEstimateResponse {
        [JsonProperty("JCCo", NullValueHandling = NullValueHandling.Ignore)]
        public long JCCo { get; set; }

        [JsonProperty("Job", NullValueHandling = NullValueHandling.Ignore)]
        public string Job { get; set; }

        [JsonProperty("Message")]
        public string Message { get; set; }

        [JsonProperty("Results", NullValueHandling = NullValueHandling.Ignore)]
        public IEnumerable<UpdateManyOriginalEstimateResponseItem> Results { get; set; }
    }
}
