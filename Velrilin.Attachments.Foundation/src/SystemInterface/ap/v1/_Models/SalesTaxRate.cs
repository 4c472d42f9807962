/*
 * Describes one dated sales tax rate record carrying company_no, tax_no and effective_date, plus
 * state, local and other percentages, each alongside a limit. Every numeric and date field is
 * non-nullable, so an absent JSON value falls back to 0 or DateTime.MinValue. The JSON names match
 * the property names.
 */
using PriviNia.Core.ServiceConfigSchema.Attributes;
using PriviNia.Core.SchemaTools;
using Newtonsoft.Json;
using System;

namespace Velrilin.Attachments.Foundation.SystemInterface.ap.v1._Models
{
    public class SalesTaxRate
    {
        [JsonProperty("row_unique_id")]
        public int row_unique_id { get; set; }

        [JsonProperty("company_no")]
        public int company_no { get; set; }

        [JsonProperty("tax_no")]
        [MaxLength(5)]
        public string tax_no { get; set; }

        /// <summary>
        /// Because effective_date is non-nullable, a missing value reads as DateTime.MinValue and
        /// an explicit JSON null fails deserialization.
        /// </summary>
        [JsonProperty("effective_date")]
        public DateTime effective_date { get; set; }

        [JsonProperty("state_percent")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal state_percent { get; set; }

        [JsonProperty("state_limit")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal state_limit { get; set; }

        [JsonProperty("local_percent")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal local_percent { get; set; }

        [JsonProperty("local_limit")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal local_limit { get; set; }

        [JsonProperty("other_percent")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal other_percent { get; set; }

        [JsonProperty("other_limit")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal other_limit { get; set; }

        [JsonProperty("record_status")]
        [MaxLength(1)]
        public string record_status { get; set; }

        [JsonProperty("row_modified_by")]
        [MaxLength(32)]
        public string row_modified_by { get; set; }

        /// <summary>
        /// Unlike SalesTax, where row_modified_on is nullable, this field always holds a value,
        /// which is DateTime.MinValue when absent.
        /// </summary>
        [JsonProperty("row_modified_on")]
        public DateTime row_modified_on { get; set; }

        [JsonProperty("company_id")]
        [MaxLength(10)]
        public string company_id { get; set; }

        /// <summary>
        /// tax_id and company_id allow 10 characters against 5 for tax_no, the same limits SalesTax
        /// uses.
        /// </summary>
        [JsonProperty("tax_id")]
        [MaxLength(10)]
        public string tax_id { get; set; }

        [JsonProperty("provider")]
        [MaxLength(5)]
        public string provider { get; set; }
    }
}
