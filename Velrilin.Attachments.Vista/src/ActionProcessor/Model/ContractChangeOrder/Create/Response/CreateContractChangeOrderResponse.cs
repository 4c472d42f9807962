/*
 * Response shape for a created change order: header keys plus the contract items and change-order
 * items created with it, each carrying a KeyId. ContractItems and Items are Lists that stay null
 * when the response omits them or sends null, so check them before iterating.
 * ApprovedChangeOrderSequence likewise stays null when the key is absent.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Velrilin.Attachments.Vista.ActionProcessor.Model.ContractChangeOrder.Create.Response
{
    public class CreateContractChangeOrderResponse
    {
        [JsonProperty("ApprovedChangeOrderNumber")]
        public string ApprovedChangeOrderNumber { get; set; }

        [JsonProperty("ApprovedChangeOrderSequence", NullValueHandling = NullValueHandling.Ignore)]
        public long? ApprovedChangeOrderSequence { get; set; }

        [JsonProperty("ContractItems", NullValueHandling = NullValueHandling.Ignore)]
        public List<CreateContractItemResponse> ContractItems { get; set; }

        [JsonProperty("Items", NullValueHandling = NullValueHandling.Ignore)]
        public List<CreateContractChangeOrderItemResponse> Items { get; set; }

        [JsonProperty("JCCo")]
        public long JcCo { get; set; }

        [JsonProperty("Job")]
        public string Job { get; set; }

        [JsonProperty("KeyID")]
        public long KeyId { get; set; }
    }
}
