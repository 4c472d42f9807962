/*
 * Immutable result for one estimate item. It reports the formatted phase where available, the cost
 * type and a message. The handler uses its Successful flag to choose the all, some or none
 * message.
 */
using Newtonsoft.Json;

namespace Velrilin.Attachments.Vista.ActionProcessor.ActionProcessorHandlers.UpdateManyOriginalEstimateAction {
    public class UpdateManyOriginalEstimateResponseItem {

        public UpdateManyOriginalEstimateResponseItem(string phase, int costType, string message, bool successful) {
            this.Phase = phase;
            this.CostType = costType;
            this.Message = message;
            this.Successful = successful;
        }

        [JsonProperty("CostType")]
        public int CostType { get; }

        [JsonProperty("Phase")]
        public string Phase { get; }

        [JsonProperty("Message")]
        public string Message { get; }

        [JsonProperty("Successful")]
        public bool Successful { get; }
    }
}
