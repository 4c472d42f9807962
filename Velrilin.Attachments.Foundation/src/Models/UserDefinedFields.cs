/*
 * Describes one custom column value for a row, using snake_case JSON names, with limits of 50
 * characters for the name and 255 for the value.
 */
using PriviNia.Core.ServiceConfigSchema.Attributes;
using Newtonsoft.Json;

namespace Velrilin.Attachments.Foundation.Models
{
    public class UserDefinedFields
    {
        [JsonProperty("row_unique_id")]
        public int row_unique_id { get; set; }

        /// <summary>
        /// NullValueHandling.Include writes a null value as JSON null even when serializer settings
        /// drop nulls.
        /// </summary>
        [JsonProperty("new_col_value", NullValueHandling = NullValueHandling.Include)]
        [MaxLength(255)]
        public string new_col_value { get; set; }

        [JsonProperty("new_col_name")]
        [MaxLength(50)]
        public string new_col_name { get; set; }
    }
}
