/*
 * Describes a pending purchase-order header as Json.NET reads it, with its detail lines nested
 * under the __itemDetails key as ItemDetailInput records. The header and its lines repeat several
 * keys, such as company_no, po_no, job_no, vendor_no and date, and nothing in these classes keeps
 * the copies in step. Every property is bound by JsonProperty, and every string declares a
 * MaxLength.
 */
using System;
using System.Collections.Generic;
using PriviNia.Core;
using PriviNia.Core.ServiceConfigSchema.Attributes;
using PriviNia.Core.SchemaTools;
using Newtonsoft.Json;
using Newtonsoft.Json.Schema;
using Autofac;


namespace Velrilin.Attachments.Foundation.SystemInterface.po.v1._Models
{
    /// <summary>
    /// New instances have a null ItemDetails, null strings and zero or MinValue value types until
    /// they are populated.
    /// </summary>
    public class PendingPoInput
    {
        [JsonProperty("company_no")]
        public int company_no { get; set; }

        [JsonProperty("po_no")]
        [MaxLength(10)]
        public string po_no { get; set; }

        [JsonProperty("job_no",NullValueHandling = NullValueHandling.Include)]
        [MaxLength(10)]
        public string job_no { get; set; }

        [JsonProperty("date")]
        public DateTime date { get; set; }

        [JsonProperty("vendor_no")]
        [MaxLength(10)]
        public string vendor_no { get; set; }

        /// <summary>
        /// amount is non-nullable and converted through DecimalConverter. A JSON null for it makes
        /// deserialization fail.
        /// </summary>
        [JsonProperty("amount")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal amount { get; set; }

        /// <summary>
        /// po_description is limited to 30 characters, far less than the 200 allowed for a detail
        /// line's description.
        /// </summary>
        [JsonProperty("po_description",NullValueHandling = NullValueHandling.Include)]
        [MaxLength(30)]
        public string po_description { get; set; }

        [JsonProperty("po_format")]
        [MaxLength(1)]
        public string po_format { get; set; }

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
        /// UserID is nullable, so it accepts a JSON null and writes one back under Include.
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
        /// po_no_changed is a single-character string, like the other one-character status fields
        /// in this class.
        /// </summary>
        [JsonProperty("po_no_changed")]
        [MaxLength(1)]
        public string po_no_changed { get; set; }

        [JsonProperty("company_id",NullValueHandling = NullValueHandling.Include)]
        [MaxLength(10)]
        public string company_id { get; set; }

        [JsonProperty("job_id",NullValueHandling = NullValueHandling.Include)]
        [MaxLength(10)]
        public string job_id { get; set; }

        [JsonProperty("po_id",NullValueHandling = NullValueHandling.Include)]
        [MaxLength(10)]
        public string po_id { get; set; }

        [JsonProperty("vendor_id",NullValueHandling = NullValueHandling.Include)]
        [MaxLength(10)]
        public string vendor_id { get; set; }

        [JsonProperty("po_status")]
        [MaxLength(1)]
        public string po_status { get; set; }

        [JsonProperty("subcontract_flag")]
        [MaxLength(1)]
        public string subcontract_flag { get; set; }

        /// <summary>
        /// source_field is limited to 3 characters.
        /// </summary>
        [JsonProperty("source_field")]
        [MaxLength(3)]
        public string source_field { get; set; }

        /// <summary>
        /// The value must parse as a GUID when read. An absent key leaves it at the default Guid.
        /// </summary>
        [JsonProperty("record_guid")]
        public Guid record_guid { get; set; }

        /// <summary>
        /// retainage_percent is nullable, unlike amount, so it can be absent or null, and with
        /// Include an unset value is written as an explicit null.
        /// </summary>
        [JsonProperty("retainage_percent",NullValueHandling = NullValueHandling.Include)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? retainage_percent { get; set; }

        /// <summary>
        /// terms_no allows 5 characters and its paired terms_id allows 10.
        /// </summary>
        [JsonProperty("terms_no",NullValueHandling = NullValueHandling.Include)]
        [MaxLength(5)]
        public string terms_no { get; set; }

        [JsonProperty("terms_id",NullValueHandling = NullValueHandling.Include)]
        [MaxLength(10)]
        public string terms_id { get; set; }

        [JsonProperty("change_order_no")]
        [MaxLength(10)]
        public string change_order_no { get; set; }

        [JsonProperty("change_order_id", NullValueHandling = NullValueHandling.Include)]
        [MaxLength(10)]
        public string change_order_id { get; set; }

        /// <summary>
        /// The JSON key __itemDetails differs from the C# name ItemDetails. When the key is missing
        /// the property stays null, and when an array is present Json.NET fills it with a List of
        /// ItemDetailInput.
        /// </summary>
        [JsonProperty("__itemDetails", NullValueHandling = NullValueHandling.Include)]
        public IEnumerable<ItemDetailInput> ItemDetails { get; set; }
    }
}
