/*
 * Describes one purchase-order detail line as a flat data record that Json.NET reads and writes,
 * with no behavior of its own. Each property is pinned to a JSON key by JsonProperty, so renaming
 * a C# property leaves the wire name unchanged. Every string declares a MaxLength, and the two
 * decimals are routed through DecimalConverter. It matches ItemDetailInput key for key and adds
 * row_unique_id.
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
    /// With only auto-properties and no constructor, a new instance has null strings, zero numbers,
    /// DateTime.MinValue dates and a default Guid until the serializer or a caller fills it.
    /// </summary>
    public class ItemDetail
    {
        /// <summary>
        /// company_no is a non-nullable int. A JSON null here makes Json.NET throw during
        /// deserialization, while an absent key leaves it at 0.
        /// </summary>
        [JsonProperty("company_no")]
        public int company_no { get; set; }

        /// <summary>
        /// po_no has no NullValueHandling override, so a null value follows the serializer settings
        /// and may be left out of the output entirely.
        /// </summary>
        [JsonProperty("po_no")]
        [MaxLength(10)]
        public string po_no { get; set; }

        /// <summary>
        /// Include makes job_no appear as an explicit JSON null when unset, even if the serializer
        /// settings drop nulls elsewhere. Many of the code and id strings below carry the same
        /// override.
        /// </summary>
        [JsonProperty("job_no",NullValueHandling = NullValueHandling.Include)]
        [MaxLength(10)]
        public string job_no { get; set; }

        /// <summary>
        /// date cannot hold null, so a payload without it yields DateTime.MinValue rather than an
        /// error.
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
        /// quantity is read and written through DecimalConverter rather than Json.NET's default
        /// decimal handling, so its number format depends on that converter.
        /// </summary>
        [JsonProperty("quantity")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal quantity { get; set; }

        [JsonProperty("unit_no",NullValueHandling = NullValueHandling.Include)]
        [MaxLength(5)]
        public string unit_no { get; set; }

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
        /// UserID is nullable, so a JSON null deserializes cleanly and, with Include, is written
        /// back as "UserID": null.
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

        [JsonProperty("row_created_on")]
        public DateTime row_created_on { get; set; }

        [JsonProperty("row_modified_by")]
        [MaxLength(32)]
        public string row_modified_by { get; set; }

        [JsonProperty("row_modified_on")]
        public DateTime row_modified_on { get; set; }

        /// <summary>
        /// row_unique_id is the only key that ItemDetailInput does not have. It stays 0 when the
        /// key is absent.
        /// </summary>
        [JsonProperty("row_unique_id")]
        public int row_unique_id { get; set; }

        /// <summary>
        /// Each *_id string pairs with a *_no field above, and their limits can differ. For
        /// example, unit_no allows 5 characters but unit_id allows 10.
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

        [JsonProperty("unit_id",NullValueHandling = NullValueHandling.Include)]
        [MaxLength(10)]
        public string unit_id { get; set; }

        [JsonProperty("vendor_id",NullValueHandling = NullValueHandling.Include)]
        [MaxLength(10)]
        public string vendor_id { get; set; }

        /// <summary>
        /// record_guid is a Guid, so its JSON string must parse as a GUID or deserialization fails.
        /// </summary>
        [JsonProperty("record_guid")]
        public Guid record_guid { get; set; }

        [JsonProperty("phase_no",NullValueHandling = NullValueHandling.Include)]
        [MaxLength(10)]
        public string phase_no { get; set; }

        [JsonProperty("cost_code_no",NullValueHandling = NullValueHandling.Include)]
        [MaxLength(10)]
        public string cost_code_no { get; set; }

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

        /// <summary>
        /// change_order_no has no Include override, unlike change_order_id below.
        /// </summary>
        [JsonProperty("change_order_no")]
        [MaxLength(10)]
        public string change_order_no { get; set; }

        /// <summary>
        /// Unlike record_guid, this is a plain string, so any text up to 38 characters is accepted
        /// without GUID parsing.
        /// </summary>
        [JsonProperty("matching_record_guid", NullValueHandling = NullValueHandling.Include)]
        [MaxLength(38)]
        public string matching_record_guid { get; set; }

        [JsonProperty("change_order_id", NullValueHandling = NullValueHandling.Include)]
        [MaxLength(10)]
        public string change_order_id { get; set; }
    }
}
