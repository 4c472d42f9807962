/*
 * Shape of one pending PO record. Each property has an explicit JSON name equal to its C# name, so
 * renaming a C# property does not change the JSON. Properties marked NullValueHandling.Include are
 * written as explicit nulls even when serializer settings drop nulls. MaxLength gives each
 * string's character limit.
 */
using Newtonsoft.Json;
using PriviNia.Core.SchemaTools;
using PriviNia.Core.ServiceConfigSchema.Attributes;
using System;

namespace Velrilin.Attachments.Foundation.SystemInterface.po.v1._Models
{
    public class PendingPo
    {
        /// <summary>
        /// Non-nullable, so a missing value deserializes as 0.
        /// </summary>
        [JsonProperty("company_no")]
        public int company_no { get; set; }

        [JsonProperty("po_no")]
        [MaxLength(10)]
        public string po_no { get; set; }

        /// <summary>
        /// Written as "job_no": null when unset, rather than omitted.
        /// </summary>
        [JsonProperty("job_no", NullValueHandling = NullValueHandling.Include)]
        [MaxLength(10)]
        public string job_no { get; set; }

        /// <summary>
        /// Non-nullable; a missing value becomes DateTime.MinValue.
        /// </summary>
        [JsonProperty("date")]
        public DateTime date { get; set; }

        [JsonProperty("vendor_no")]
        [MaxLength(10)]
        public string vendor_no { get; set; }

        /// <summary>
        /// Serialized through DecimalConverter from PriviNia.Core.SchemaTools.
        /// </summary>
        [JsonProperty("amount")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal amount { get; set; }

        [JsonProperty("po_description", NullValueHandling = NullValueHandling.Include)]
        [MaxLength(30)]
        public string po_description { get; set; }

        /// <summary>
        /// Limited to a single character.
        /// </summary>
        [JsonProperty("po_format")]
        [MaxLength(1)]
        public string po_format { get; set; }

        [JsonProperty("md_user", NullValueHandling = NullValueHandling.Include)]
        [MaxLength(10)]
        public string md_user { get; set; }

        [JsonProperty("po_created")]
        [MaxLength(1)]
        public string po_created { get; set; }

        [JsonProperty("po_submitted")]
        [MaxLength(1)]
        public string po_submitted { get; set; }

        /// <summary>
        /// Nullable, so an absent user is written as null rather than 0.
        /// </summary>
        [JsonProperty("UserID", NullValueHandling = NullValueHandling.Include)]
        public int? UserID { get; set; }

        [JsonProperty("UserName", NullValueHandling = NullValueHandling.Include)]
        [MaxLength(30)]
        public string UserName { get; set; }

        [JsonProperty("record_status")]
        [MaxLength(1)]
        public string record_status { get; set; }

        [JsonProperty("row_created_by")]
        [MaxLength(32)]
        public string row_created_by { get; set; }

        [JsonProperty("row_created_on")]
        public DateTime row_created_on { get; set; }

        [JsonProperty("row_modified_by")]
        [MaxLength(32)]
        public string row_modified_by { get; set; }

        [JsonProperty("row_modified_on")]
        public DateTime row_modified_on { get; set; }

        /// <summary>
        /// When records are cached as JObjects, the startup's key resolver reads this property for
        /// change detection and throws if it is missing.
        /// </summary>
        [JsonProperty("row_unique_id")]
        public int row_unique_id { get; set; }

        [JsonProperty("po_no_changed")]
        [MaxLength(1)]
        public string po_no_changed { get; set; }

        [JsonProperty("company_id", NullValueHandling = NullValueHandling.Include)]
        [MaxLength(10)]
        public string company_id { get; set; }

        [JsonProperty("job_id", NullValueHandling = NullValueHandling.Include)]
        [MaxLength(10)]
        public string job_id { get; set; }

        [JsonProperty("po_id", NullValueHandling = NullValueHandling.Include)]
        [MaxLength(10)]
        public string po_id { get; set; }

        [JsonProperty("vendor_id", NullValueHandling = NullValueHandling.Include)]
        [MaxLength(10)]
        public string vendor_id { get; set; }

        [JsonProperty("po_status")]
        [MaxLength(1)]
        public string po_status { get; set; }

        [JsonProperty("subcontract_flag")]
        [MaxLength(1)]
        public string subcontract_flag { get; set; }

        [JsonProperty("source_field")]
        [MaxLength(3)]
        public string source_field { get; set; }

        /// <summary>
        /// Non-nullable; a missing value becomes Guid.Empty.
        /// </summary>
        [JsonProperty("record_guid")]
        public Guid record_guid { get; set; }

        /// <summary>
        /// Nullable decimal that uses the same converter as amount and is written as null when
        /// unset.
        /// </summary>
        [JsonProperty("retainage_percent", NullValueHandling = NullValueHandling.Include)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? retainage_percent { get; set; }

        [JsonProperty("terms_no", NullValueHandling = NullValueHandling.Include)]
        [MaxLength(5)]
        public string terms_no { get; set; }

        [JsonProperty("terms_id", NullValueHandling = NullValueHandling.Include)]
        [MaxLength(10)]
        public string terms_id { get; set; }

        /// <summary>
        /// Unlike change_order_id, this has no Include setting, so whether a null is written
        /// depends on serializer settings.
        /// </summary>
        [JsonProperty("change_order_no")]
        [MaxLength(10)]
        public string change_order_no { get; set; }

        [JsonProperty("change_order_id", NullValueHandling = NullValueHandling.Include)]
        [MaxLength(10)]
        public string change_order_id { get; set; }
    }
}
