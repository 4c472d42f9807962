/*
 * Holds one cost code record as exchanged in JSON through Newtonsoft.Json, with each property
 * bound to a JSON key of the same spelling. Optional strings and amounts are left out of the
 * output when null, while the bool flags are always written. The MaxLength values are
 * DataAnnotations metadata and only take effect where a validator checks the object; assigning a
 * longer string here is not rejected.
 */
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.jc._1._Models
{
    public class CostCodesBasicDto
    {
        /// <summary>
        /// NullValueHandling.Ignore drops the key entirely when the value is null, so a null here
        /// is never sent as an explicit JSON null.
        /// </summary>
        [JsonProperty("Accumulate_As", NullValueHandling = NullValueHandling.Ignore), MaxLength(20)]
        public string Accumulate_As { get; set; }

        [JsonProperty("Billing_Item_Memo", NullValueHandling = NullValueHandling.Ignore), MaxLength(4)]
        public string Billing_Item_Memo { get; set; }

        /// <summary>
        /// Being a plain bool, this flag is always serialized, and it reads false when the key is
        /// absent during deserialization.
        /// </summary>
        [JsonProperty("Bought_Out")]
        public bool Bought_Out { get; set; }

        [JsonProperty("Contract", NullValueHandling = NullValueHandling.Ignore), MaxLength(10)]
        public string Contract { get; set; }

        [JsonProperty("Cost_Account", NullValueHandling = NullValueHandling.Ignore), MaxLength(25)]
        public string Cost_Account { get; set; }

        /// <summary>
        /// Unlike the optional strings, Cost_Code, Exempt_Status, Extra and Job have no
        /// per-property null rule, so a null value follows the serializer's own setting, which by
        /// default writes JSON null.
        /// </summary>
        [JsonProperty("Cost_Code"), MaxLength(12)]
        public string Cost_Code { get; set; }

        [JsonProperty("Cost_Unit_Description", NullValueHandling = NullValueHandling.Ignore), MaxLength(6)]
        public string Cost_Unit_Description { get; set; }

        [JsonProperty("Description", NullValueHandling = NullValueHandling.Ignore), MaxLength(30)]
        public string Description { get; set; }

        [JsonProperty("Exempt_Status"), MaxLength(20)]
        public string Exempt_Status { get; set; }

        [JsonProperty("Extra"), MaxLength(10)]
        public string Extra { get; set; }

        [JsonProperty("Group_Cost_Code")]
        public bool Group_Cost_Code { get; set; }

        [JsonProperty("Item", NullValueHandling = NullValueHandling.Ignore), MaxLength(10)]
        public string Item { get; set; }

        [JsonProperty("Job"), MaxLength(10)]
        public string Job { get; set; }

        /// <summary>
        /// This amount is nullable so that an unset value stays null and is omitted rather than
        /// sent as zero; its JSON form goes through DecimalConverter.
        /// </summary>
        [JsonProperty("Orig_Production_Units_Est", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? Orig_Production_Units_Est { get; set; }

        [JsonProperty("Orig_Scheduled_Value", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? Orig_Scheduled_Value { get; set; }

        [JsonProperty("Original_Commitment", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? Original_Commitment { get; set; }

        [JsonProperty("Original_Estimate", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? Original_Estimate { get; set; }

        [JsonProperty("Original_Estimate_Units", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? Original_Estimate_Units { get; set; }

        [JsonProperty("Send_Cost_to_Billings")]
        public bool Send_Cost_to_Billings { get; set; }

        [JsonProperty("Status", NullValueHandling = NullValueHandling.Ignore), MaxLength(20)]
        public string Status { get; set; }

        [JsonProperty("Stored_Material", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? Stored_Material { get; set; }

        [JsonProperty("Use_Empl_Work_StateLocal")]
        public bool Use_Empl_Work_StateLocal { get; set; }

        /// <summary>
        /// This amount follows the same pattern as Stored_Material: a null value means the key is
        /// omitted from the output.
        /// </summary>
        [JsonProperty("Verbal_Okay_Schdld_Value_Chgs", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? Verbal_Okay_Schdld_Value_Chgs { get; set; }
    }
}
