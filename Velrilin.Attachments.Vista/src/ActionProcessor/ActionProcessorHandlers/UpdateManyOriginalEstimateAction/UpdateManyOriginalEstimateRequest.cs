/*
 * Request body for one company and job with its list of estimate items. A JSON null for Estimates
 * is ignored, leaving the property null, which the handler reports as a critical error.
 */
using Newtonsoft.Json;

namespace Velrilin.Attachments.Vista.ActionProcessor.ActionProcessorHandlers.UpdateManyOriginalEstimateAction {
    public class UpdateManyOriginalEstimateRequest {
        [JsonProperty("Estimates", NullValueHandling = NullValueHandling.Ignore)]
        public UpdateManyOriginalEstimateRequestItem[] Estimates { get; set; }

        [JsonProperty("JCCo")]
        public int JCCo { get; set; }

        [JsonProperty("Job")]
        public string Job { get; set; }
    }
}
