/*
 * Carries a purchase-order detail line in its inbound shape. It has the same JSON keys, types,
 * MaxLength limits, DecimalConverter use and null-handling overrides as ItemDetail, minus
 * row_unique_id. Each property is bound by JsonProperty, so a key or attribute changed here no
 * longer matches ItemDetail unless it is changed there as well. PendingPoInput holds a collection
 * of these records under its __itemDetails key.
 */
using System;
using PriviNia.Core;
using PriviNia.Core.ServiceConfigSchema.Attributes;
using PriviNia.Core.SchemaTools;
using Newtonsoft.Json;
using Newtonsoft.Json.Schema;
using Autofac;


namespace Velrilin.Attachments.Foundation.SystemInterface.po.v1._Models
{
    /// <summary>
    /// Instances start with null strings, zero numbers and MinValue dates until they are populated.
    /// </summary>
    public class ItemDetailInput
    {
        /// <summary>
        /// A JSON null for this int causes a deserialization error. A missing key silently leaves
        /// it at 0.
        /// </summary>
        [JsonProperty("company_no")]
        public int company_no { get; set; }

        [JsonProperty("po_no")]
        [MaxLength(10)]
        public string po_no { get; set; }

        /// <summary>
        /// With Include, an unset job_no is emitted as an explicit null instead of depending on the
        /// serializer-wide null setting.
        /// </summary>
        [JsonProperty("job_no",NullValueHandling = NullValueHandling.Include)]
        [MaxLength(10)]
        public string job_no { get; set; }

        /// <summary>
        /// Non-nullable DateTime: when the key is absent, date stays DateTime.MinValue.
        /// </summary>
        [JsonProperty("date")]
        public DateTime date { get; set; }

        [JsonProperty("vendor_no")]
        [MaxLength(10)]
        public string vendor_no { get; set; }

        [JsonProperty("item_no",NullValueHandling = NullValueHandling.Include)]
        [MaxLength(16)]
        public string item_no { get; set; }

        [JsonProperty("description")]
        [MaxLength(200)]
        public string description { get; set; }

        /// <summary>
        /// Reading and writing go through DecimalConverter, so changing that converter changes how
        /// quantity is parsed and formatted.
        /// </summary>
        [JsonProperty("quantity")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal quantity { get; set; }

        [JsonProperty("unit_no",NullValueHandling = NullValueHandling.Include)]
        [MaxLength(5)]
        public string unit_no { get; set; }

        /// <summary>
        /// unit_cost uses the same converter as quantity, so the two stay formatted alike.
        /// </summary>
        [JsonProperty("unit_cost")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal unit_cost { get; set; }

        [JsonProperty("md_user",NullValueHandling = NullValueHandling.Include)]
        [MaxLength(10)]
        public string md_user { get; set; }

        [JsonProperty("po_created")]
        [MaxLength(1)]
        public string po_created { get; set; }

        [JsonProperty("po_submitted")]
        [MaxLength(1)]
        public string po_submitted { get; set; }

        /// <summary>
        /// This is the only nullable numeric in the class, so a JSON null here deserializes without
        /// error.
        /// </summary>
        [JsonProperty("UserID",NullValueHandling = NullValueHandling.Include)]
        public int? UserID { get; set; }

        [JsonProperty("UserName",NullValueHandling = NullValueHandling.Include)]
        [MaxLength(30)]
        public string UserName { get; set; }

        [JsonProperty("record_status")]
        [MaxLength(1)]
        public string record_status { get; set; }

        [JsonProperty("row_created_by")]
        [MaxLength(32)]
        public string row_created_by { get; set; }

        /// <summary>
        /// The audit timestamps are non-nullable, so an omitted row_created_on or row_modified_on
        /// becomes DateTime.MinValue.
        /// </summary>
        [JsonProperty("row_created_on")]
        public DateTime row_created_on { get; set; }

        [JsonProperty("row_modified_by")]
        [MaxLength(32)]
        public string row_modified_by { get; set; }

        [JsonProperty("row_modified_on")]
        public DateTime row_modified_on { get; set; }

        /// <summary>
        /// The *_id keys mirror the *_no keys above but may allow a different length. For example,
        /// company_no is an int while company_id is a string of up to 10 characters.
        /// </summary>
        [JsonProperty("company_id",NullValueHandling = NullValueHandling.Include)]
        [MaxLength(10)]
        public string company_id { get; set; }

        [JsonProperty("item_id",NullValueHandling = NullValueHandling.Include)]
        [MaxLength(16)]
        public string item_id { get; set; }

        [JsonProperty("job_id",NullValueHandling = NullValueHandling.Include)]
        [MaxLength(10)]
        public string job_id { get; set; }

        [JsonProperty("po_id",NullValueHandling = NullValueHandling.Include)]
        [MaxLength(10)]
        public string po_id { get; set; }

        /// <summary>
        /// unit_id allows 10 characters, while the paired unit_no allows only 5.
        /// </summary>
        [JsonProperty("unit_id",NullValueHandling = NullValueHandling.Include)]
        [MaxLength(10)]
        public string unit_id { get; set; }

        [JsonProperty("vendor_id",NullValueHandling = NullValueHandling.Include)]
        [MaxLength(10)]
        public string vendor_id { get; set; }

        /// <summary>
        /// The JSON value must parse as a GUID, or deserialization fails.
        /// </summary>
        [JsonProperty("record_guid")]
        public Guid record_guid { get; set; }

        [JsonProperty("phase_no",NullValueHandling = NullValueHandling.Include)]
        [MaxLength(10)]
        public string phase_no { get; set; }

        [JsonProperty("cost_code_no",NullValueHandling = NullValueHandling.Include)]
        [MaxLength(10)]
        public string cost_code_no { get; set; }

        /// <summary>
        /// cost_class_no is limited to 5 characters, while cost_class_id allows 10.
        /// </summary>
        [JsonProperty("cost_class_no",NullValueHandling = NullValueHandling.Include)]
        [MaxLength(5)]
        public string cost_class_no { get; set; }

        [JsonProperty("cost_class_id",NullValueHandling = NullValueHandling.Include)]
        [MaxLength(10)]
        public string cost_class_id { get; set; }

        [JsonProperty("cost_code_id",NullValueHandling = NullValueHandling.Include)]
        [MaxLength(10)]
        public string cost_code_id { get; set; }

        [JsonProperty("phase_id",NullValueHandling = NullValueHandling.Include)]
        [MaxLength(10)]
        public string phase_id { get; set; }

        [JsonProperty("change_order_no")]
        [MaxLength(10)]
        public string change_order_no { get; set; }

        /// <summary>
        /// Stored as a string rather than a Guid, so its text is kept as given, up to 38
        /// characters, with no format check here.
        /// </summary>
        [JsonProperty("matching_record_guid", NullValueHandling = NullValueHandling.Include)]
        [MaxLength(38)]
        public string matching_record_guid { get; set; }

        /// <summary>
        /// change_order_id is written as an explicit null when unset, while change_order_no has no
        /// such override.
        /// </summary>
        [JsonProperty("change_order_id", NullValueHandling = NullValueHandling.Include)]
        [MaxLength(10)]
        public string change_order_id { get; set; }
    }
}
