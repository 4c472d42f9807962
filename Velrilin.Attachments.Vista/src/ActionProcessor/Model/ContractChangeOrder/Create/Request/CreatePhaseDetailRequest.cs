/*
 * Request shape for one phase-detail estimate under a change-order item, typed with decimals and a
 * DateTime. CostType and PhaseGroup are non-nullable ints, so a missing key yields 0, while the
 * estimate values and MonthAdded stay null. UniqueAttachId is the only property that carries
 * NullValueHandling.Ignore.
 */
using Newtonsoft.Json;

namespace Velrilin.Attachments.Vista.ActionProcessor.Model.ContractChangeOrder.Create.Request
{
        public class CreatePhaseDetailRequest
    {
        [JsonProperty("CostType")]
        public int CostType { get; set; }

        [JsonProperty("EstCost")]
        public decimal? EstCost { get; set; }

        [JsonProperty("EstHours")]
        public decimal? EstHours { get; set; }

        [JsonProperty("EstUnits")]
        public decimal? EstUnits { get; set; }

        [JsonProperty("MonthAdded")]
        public System.DateTime? MonthAdded { get; set; }

        [JsonProperty("Phase")]
        public string Phase { get; set; }

        [JsonProperty("PhaseGroup")]
        public int PhaseGroup { get; set; }

        [JsonProperty("UM")]
        public string Um { get; set; }

        [JsonProperty("UniqueAttachID", NullValueHandling = NullValueHandling.Ignore)]
        public string UniqueAttachId { get; set; }

        [JsonProperty("UnitCost")]
        public decimal? UnitCost { get; set; }
    }
}
