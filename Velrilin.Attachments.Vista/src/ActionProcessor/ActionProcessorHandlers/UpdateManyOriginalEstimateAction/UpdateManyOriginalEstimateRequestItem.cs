/*
 * One estimate item. Phase and CostType identify the row, and the Option fields mark which columns
 * to set, each left out of the update when empty. A missing or null CostType leaves the int at 0.
 */
using Newtonsoft.Json;
using Optional;

namespace Velrilin.Attachments.Vista.ActionProcessor.ActionProcessorHandlers.UpdateManyOriginalEstimateAction {
    public class UpdateManyOriginalEstimateRequestItem {
        [JsonProperty("Phase")]
        public string Phase { get; set; }

        [JsonProperty("CostType", NullValueHandling = NullValueHandling.Ignore)]
        public int CostType { get; set; }

        [JsonProperty("Notes")]
        public Option<string> Notes { get; set; }

        [JsonProperty("OrigCost")]
        public Option<decimal> OrigCost { get; set; }

        [JsonProperty("OrigHours")]
        public Option<decimal> OrigHours { get; set; }

        [JsonProperty("OrigUnits")]
        public Option<decimal> OrigUnits { get; set; }

        /// <summary>
        /// Has no JsonProperty attribute, so it is bound under its own property name, "Active".
        /// </summary>
        public Option<bool> Active { get; set; }

        [JsonProperty("UM")]
        public Option<string> Um { get; set; }

    }
}
