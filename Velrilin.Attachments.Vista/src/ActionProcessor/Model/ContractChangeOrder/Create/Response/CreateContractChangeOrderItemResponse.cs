/*
 * Response shape for one created change-order item, returning a KeyId next to the item number and
 * contract item that identify it. PhaseDetails is a List that stays null when the response omits
 * it or sends null.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Velrilin.Attachments.Vista.ActionProcessor.Model.ContractChangeOrder.Create.Response
{
    public class CreateContractChangeOrderItemResponse
    {
        [JsonProperty("ApprovedChangeOrderItemNumber")]
        public string ApprovedChangeOrderItemNumber { get; set; }

        [JsonProperty("ContractItem")]
        public string ContractItem { get; set; }

        [JsonProperty("KeyID")]
        public long KeyId { get; set; }

        [JsonProperty("PhaseDetails", NullValueHandling = NullValueHandling.Ignore)]
        public List<CreatePhaseDetailResponse> PhaseDetails { get; set; }
    }
}
