/*
 * Models a contract change order read from JSON, with items nested under it and phase details
 * nested under each item. Dates, amounts, units and prices are kept as strings, so their text
 * passes through without being parsed, while the Create request types hold the same data as
 * DateTime and decimal. A property marked NullValueHandling.Ignore is left out of the serialized
 * output when it is null, and it keeps its prior value when the JSON holds null. C# names such as
 * JcCo, KeyId and UniqueAttachId differ in case from their JSON keys, and the JsonProperty
 * attributes carry that mapping.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Velrilin.Attachments.Vista.ActionProcessor.Model.ContractChangeOrder
{
    /// <summary>
    /// Header of one change order, with its identifying Contract, Job and JcCo fields next to the
    /// approval data.
    /// </summary>
    public class ContractChangeOrder
    {
        [JsonProperty("ApprovalDate")]
        public string ApprovalDate { get; set; }

        [JsonProperty("ApprovedBy", NullValueHandling = NullValueHandling.Ignore)]
        public string ApprovedBy { get; set; }

        [JsonProperty("ApprovedChangeOrderNumber")]
        public string ApprovedChangeOrderNumber { get; set; }

        /// <summary>
        /// Nullable, so an absent sequence stays null and is left out when written, rather than
        /// showing as 0.
        /// </summary>
        [JsonProperty("ApprovedChangeOrderSequence", NullValueHandling = NullValueHandling.Ignore)]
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
        public string InternalExternal { get; set; }

        /// <summary>
        /// An absent or null Items key leaves this property null, because nothing here supplies an
        /// empty list the way the Create request does, so check it before enumerating.
        /// </summary>
        [JsonProperty("Items", NullValueHandling = NullValueHandling.Ignore)]
        public IEnumerable<ContractChangeOrderItem> Items { get; set; }

        [JsonProperty("JCCo")]
        public long JcCo { get; set; }

        [JsonProperty("Job")]
        public string Job { get; set; }

        /// <summary>
        /// Non-nullable, so a missing KeyID key reads as 0.
        /// </summary>
        [JsonProperty("KeyID")]
        public long KeyId { get; set; }

        [JsonProperty("NewCompletionDate", NullValueHandling = NullValueHandling.Ignore)]
        public string NewCompletionDate { get; set; }

        [JsonProperty("Notes", NullValueHandling = NullValueHandling.Ignore)]
        public string Notes { get; set; }

        [JsonProperty("UniqueAttachID", NullValueHandling = NullValueHandling.Ignore)]
        public string UniqueAttachId { get; set; }
    }

    /// <summary>
    /// One line of a change order, tying a contract item to its amount, unit price and units; its
    /// PhaseDetails may be null for the same reason as Items above.
    /// </summary>
    public class ContractChangeOrderItem
    {
        [JsonProperty("ApprovedChangeOrderItemNumber")]
        public string ApprovedChangeOrderItemNumber { get; set; }

        [JsonProperty("ApprovedMonth")]
        public string ApprovedMonth { get; set; }

        [JsonProperty("BillGroup", NullValueHandling = NullValueHandling.Ignore)]
        public string BillGroup { get; set; }

        [JsonProperty("ChangeDays", NullValueHandling = NullValueHandling.Ignore)]
        public long? ChangeDays { get; set; }

        /// <summary>
        /// Amounts, prices and units are strings here, so any arithmetic needs the value parsed
        /// first, and text that is not a number is accepted as it stands.
        /// </summary>
        [JsonProperty("ContractAmount")]
        public string ContractAmount { get; set; }

        [JsonProperty("ContractItem")]
        public string ContractItem { get; set; }

        [JsonProperty("ContractUnitPrice")]
        public string ContractUnitPrice { get; set; }

        [JsonProperty("ContractUnits")]
        public string ContractUnits { get; set; }

        [JsonProperty("Description", NullValueHandling = NullValueHandling.Ignore)]
        public string Description { get; set; }

        [JsonProperty("KeyID")]
        public long KeyId { get; set; }

        [JsonProperty("Notes", NullValueHandling = NullValueHandling.Ignore)]
        public string Notes { get; set; }

        [JsonProperty("PhaseDetails", NullValueHandling = NullValueHandling.Ignore)]
        public IEnumerable<PhaseDetail> PhaseDetails { get; set; }

        [JsonProperty("UniqueAttachID", NullValueHandling = NullValueHandling.Ignore)]
        public string UniqueAttachId { get; set; }
    }

    /// <summary>
    /// Estimate row for one phase and cost type. CostType and PhaseGroup are non-nullable, so a
    /// missing key reads as 0.
    /// </summary>
    public class PhaseDetail
    {
        [JsonProperty("CostType")]
        public long CostType { get; set; }

        [JsonProperty("EstCost")]
        public string EstCost { get; set; }

        [JsonProperty("EstHours")]
        public string EstHours { get; set; }

        [JsonProperty("EstUnits")]
        public string EstUnits { get; set; }

        [JsonProperty("KeyID")]
        public long KeyId { get; set; }

        [JsonProperty("MonthAdded")]
        public string MonthAdded { get; set; }

        [JsonProperty("Phase")]
        public string Phase { get; set; }

        [JsonProperty("PhaseGroup")]
        public long PhaseGroup { get; set; }

        [JsonProperty("UM")]
        public string Um { get; set; }

        [JsonProperty("UniqueAttachID", NullValueHandling = NullValueHandling.Ignore)]
        public string UniqueAttachId { get; set; }

        [JsonProperty("UnitCost")]
        public string UnitCost { get; set; }
    }
}
