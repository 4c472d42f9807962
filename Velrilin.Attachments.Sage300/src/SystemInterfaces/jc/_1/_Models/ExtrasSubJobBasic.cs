/*
 * Defines a flat model for one extra under a job, read and written as JSON through Newtonsoft.Json
 * attributes. Each property maps to a JSON key with the same spelling. Nullable members marked
 * with NullValueHandling.Ignore are left out of the output when they are null. When the input
 * holds an explicit null for one of them, the property keeps its current value. The MaxLength
 * limits come from DataAnnotations and only take effect where a validator is run on the object;
 * the serializer itself does not check them.
 */
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.jc._1._Models
{
    /// <summary>
    /// Job and Extra are the only strings here without NullValueHandling.Ignore, so when they are
    /// null they are written as explicit JSON nulls instead of being dropped.
    /// </summary>
    public class ExtrasSubJobBasic
    {
        [JsonProperty("Address_1", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string Address_1 { get; set; }

        [JsonProperty("Address_2", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string Address_2 { get; set; }

        [JsonProperty("City", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(15)]
        public string City { get; set; }

        [JsonProperty("Description", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string Description { get; set; }

        /// <summary>
        /// This is a plain bool, so it is always serialized. A missing key on input leaves it
        /// false, which means a missing key and an explicit false cannot be told apart.
        /// </summary>
        [JsonProperty("Exempt_from_Finance_Charge")]
        public bool Exempt_from_Finance_Charge { get; set; }

        [JsonProperty("Extra")]
        [MaxLength(10)]
        public string Extra { get; set; }

        /// <summary>
        /// The money fields in this class are routed through DecimalConverter rather than the
        /// serializer's default decimal handling, and they are omitted from the output when null.
        /// </summary>
        [JsonProperty("Finance_Charge_Flat_Rate", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Finance_Charge_Flat_Rate { get; set; }

        [JsonProperty("Finance_Charge_Percentage", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Finance_Charge_Percentage { get; set; }

        [JsonProperty("Finance_Charge_Type", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string Finance_Charge_Type { get; set; }

        [JsonProperty("Job")]
        [MaxLength(10)]
        public string Job { get; set; }

        [JsonProperty("Original_Commitment", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Original_Commitment { get; set; }

        [JsonProperty("Original_Contract_Amount", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Original_Contract_Amount { get; set; }

        [JsonProperty("Original_Estimate", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Original_Estimate { get; set; }

        /// <summary>
        /// MaxLength(4) is only a validation rule. A longer value still deserializes and serializes
        /// without error unless a DataAnnotations validator is run on the object.
        /// </summary>
        [JsonProperty("State", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(4)]
        public string State { get; set; }

        [JsonProperty("Status", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string Status { get; set; }

        [JsonProperty("Stored_Material", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Stored_Material { get; set; }

        [JsonProperty("Verbal_Okay_Contract_Changes", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Verbal_Okay_Contract_Changes { get; set; }

        [JsonProperty("ZIP_Code", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string ZIP_Code { get; set; }
    }
}
