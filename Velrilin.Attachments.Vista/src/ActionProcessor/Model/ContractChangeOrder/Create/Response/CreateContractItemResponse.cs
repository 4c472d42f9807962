/*
 * Response entry pairing a contract item code with the KeyId returned for it.
 */
using Newtonsoft.Json;

namespace Velrilin.Attachments.Vista.ActionProcessor.Model.ContractChangeOrder.Create.Response
{
    public class CreateContractItemResponse
    {
        [JsonProperty("ContractItem")]
        public string ContractItem { get; set; }

        [JsonProperty("KeyID")]
        public long KeyId { get; set; }
    }
}
