/*
 * Response entry identifying one created phase detail by phase, phase group and cost type, with
 * its KeyId; any missing numeric key reads as 0.
 */
using Newtonsoft.Json;

namespace Velrilin.Attachments.Vista.ActionProcessor.Model.ContractChangeOrder.Create.Response
{
    public class CreatePhaseDetailResponse
    {
        [JsonProperty("CostType")]
        public long CostType { get; set; }

        [JsonProperty("KeyID")]
        public long KeyId { get; set; }

        [JsonProperty("Phase")]
        public string Phase { get; set; }

        [JsonProperty("PhaseGroup")]
        public long PhaseGroup { get; set; }
    }
}
