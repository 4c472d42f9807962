/*
 * Request shape for one item of a change order being created, with typed values: ApprovedMonth is
 * a DateTime, and the amount, unit price and units are decimals. All of these are nullable, so a
 * missing value stays null rather than becoming zero. After Json.NET fills the object, the
 * OnDeserialized hook replaces a null PhaseDetails with an empty list, so code reading a
 * deserialized item can enumerate it without a null check.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;


namespace Velrilin.Attachments.Vista.ActionProcessor.Model.ContractChangeOrder.Create.Request
{
    public class CreateContractChangeOrderItemRequest
    {
        /// <summary>
        /// Runs after deserialization. PhaseDetails has no NullValueHandling, so an explicit JSON
        /// null sets it to null, and this hook then replaces that null as well.
        /// </summary>
        [OnDeserialized]
        public void OnDeserialized(StreamingContext context)
        {
            if (PhaseDetails == null)
            {
                PhaseDetails = new List<CreatePhaseDetailRequest>();
            }
        }

        [JsonProperty("ApprovedChangeOrderItemNumber")]
        public string ApprovedChangeOrderItemNumber { get; set; }

        [JsonProperty("ApprovedMonth")]
        public System.DateTime? ApprovedMonth { get; set; }

        [JsonProperty("BillGroup", NullValueHandling = NullValueHandling.Ignore)]
        public string BillGroup { get; set; }

        [JsonProperty("ChangeDays", NullValueHandling = NullValueHandling.Ignore)]
        public long? ChangeDays { get; set; }

        [JsonProperty("ContractAmount")]
        public decimal? ContractAmount { get; set; }

        [JsonProperty("ContractItem")]
        public string ContractItem { get; set; }

        [JsonProperty("ContractUnitPrice")]
        public decimal? ContractUnitPrice { get; set; }

        [JsonProperty("ContractUnits")]
        public decimal? ContractUnits { get; set; }

        [JsonProperty("Description", NullValueHandling = NullValueHandling.Ignore)]
        public string Description { get; set; }

        [JsonProperty("Notes", NullValueHandling = NullValueHandling.Ignore)]
        public string Notes { get; set; }

        [JsonProperty("PhaseDetails")]
        public IEnumerable<CreatePhaseDetailRequest> PhaseDetails { get; set; }

        [JsonProperty("UniqueAttachID", NullValueHandling = NullValueHandling.Ignore)]
        public string UniqueAttachId { get; set; }
    }
}
