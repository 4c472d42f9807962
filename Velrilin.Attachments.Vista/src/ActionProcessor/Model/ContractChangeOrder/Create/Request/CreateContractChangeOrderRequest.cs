/*
 * Request shape for creating a contract change order, holding header fields, change-order items
 * and new contract items. After Json.NET deserializes it, OnDeserialized replaces a null Items or
 * NewContractItems with an empty list, so downstream code can enumerate both. ApprovalDate is a
 * non-nullable DateTime and holds DateTime.MinValue when the key is missing.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Runtime.Serialization;
using System;

namespace Velrilin.Attachments.Vista.ActionProcessor.Model.ContractChangeOrder.Create.Request
{
    public class CreateContractChangeOrderRequest
    {
        /// <summary>
        /// The two lists are checked separately, so a body carrying only Items still gets an empty
        /// NewContractItems, and the reverse holds too.
        /// </summary>
        [OnDeserialized]
        public void OnDeserialized(StreamingContext context)
        {
            if (NewContractItems == null)
            {
                NewContractItems = new List<CreateContractItemRequest>();
            }
            if (Items == null)
            {
                Items = new List<CreateContractChangeOrderItemRequest>();
            }
        }

        [JsonProperty("ApprovalDate")]
        public System.DateTime ApprovalDate { get; set; }

        [JsonProperty("ApprovedBy", NullValueHandling = NullValueHandling.Ignore)]
        public string ApprovedBy { get; set; }

        [JsonProperty("ApprovedChangeOrderNumber")]
        public string ApprovedChangeOrderNumber { get; set; }

        [JsonProperty("AppendACOSequenceToApprovedChangeOrderNumber")]
        public YNBoolean AppendAcoSequenceToApprovedChangeOrderNumber { get; set; }

        /// <summary>
        /// Has no JsonProperty attribute, so Json.NET uses the property name as the key and applies
        /// its default null handling, which writes null when the value is unset.
        /// </summary>
        public long? ApprovedChangeOrderSequence { get; set; }

        [JsonProperty("BillGroup", NullValueHandling = NullValueHandling.Ignore)]
        public string BillGroup { get; set; }

        [JsonProperty("ChangeDays", NullValueHandling = NullValueHandling.Ignore)]
        public long? ChangeDays { get; set; }

        [JsonProperty("Contract")]
        public string Contract { get; set; }

        [JsonProperty("Description", NullValueHandling = NullValueHandling.Ignore)]
        public string Description { get; set; }

        [JsonProperty("InternalExternal", NullValueHandling = NullValueHandling.Ignore)]
        public InternalExternalFlag InternalExternal { get; set; }

        /// <summary>
        /// DefaultValueHandling.Ignore omits the key on write only when the list is null. An empty
        /// list, such as the one OnDeserialized sets, is still written as an empty array.
        /// </summary>
        [JsonProperty("Items", DefaultValueHandling = DefaultValueHandling.Ignore)]
        public IEnumerable<CreateContractChangeOrderItemRequest> Items { get; set; }

        [JsonProperty("NewContractItems", DefaultValueHandling = DefaultValueHandling.Ignore)]
        public IEnumerable<CreateContractItemRequest> NewContractItems { get; set; }

        [JsonProperty("JCCo")]
        public long JcCo { get; set; }

        [JsonProperty("Job")]
        public string Job { get; set; }

        [JsonProperty("NewCompletionDate", NullValueHandling = NullValueHandling.Ignore)]
        public System.DateTime? NewCompletionDate { get; set; }

        [JsonProperty("Notes", NullValueHandling = NullValueHandling.Ignore)]
        public string Notes { get; set; }

        [JsonProperty("UniqueAttachID", NullValueHandling = NullValueHandling.Ignore)]
        public string UniqueAttachId { get; set; }
    }
}
