/*
 * Holds an item record that repeats Job, Extra, Commitment and Commitment_CO from
 * CommitmentChangeOrder with the same MaxLength values, and adds Cost_Code, Category and
 * Item_Number. It follows the same serialization pattern: Include writes nulls as JSON null, while
 * Commitment and Commitment_CO defer to the serializer settings.
 */
using PriviNia.Core.ServiceConfigSchema.Attributes;
using Newtonsoft.Json;
using System;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.jc._1._Models
{
    public class CommitmentChangeOrderItem
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Include)]
        public string Amount { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Include)]
        public string Amount_of_Quotes { get; set; }

        [MaxLength(3)]
        [JsonProperty(NullValueHandling = NullValueHandling.Include)]
        public string Category { get; set; }

        [MaxLength(12)]
        public string Commitment { get; set; }

        [MaxLength(5)]
        public string Commitment_CO { get; set; }

        [MaxLength(12)]
        [JsonProperty(NullValueHandling = NullValueHandling.Include)]
        public string Cost_Code { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Include)]
        public DateTime? Date_Stamp { get; set; }

        [MaxLength(10)]
        [JsonProperty(NullValueHandling = NullValueHandling.Include)]
        public string Extra { get; set; }

        /// <summary>
        /// Item_Number is a non-nullable int, so a missing number reads as 0. Nothing here makes
        /// the number unique.
        /// </summary>
        public int Item_Number { get; set; }

        [MaxLength(10)]
        [JsonProperty(NullValueHandling = NullValueHandling.Include)]
        public string Job { get; set; }

        [MaxLength(20)]
        [JsonProperty(NullValueHandling = NullValueHandling.Include)]
        public string Operator_Stamp { get; set; }

        [MaxLength(36)]
        [JsonProperty(NullValueHandling = NullValueHandling.Include)]
        public string Row_ID { get; set; }

        [MaxLength(20)]
        [JsonProperty(NullValueHandling = NullValueHandling.Include)]
        public string Row_Version { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Include)]
        public string Tax { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Include)]
        public TimeSpan? Time_Stamp { get; set; }

        [MaxLength(5)]
        [JsonProperty(NullValueHandling = NullValueHandling.Include)]
        public string UICOR { get; set; }

        /// <summary>
        /// Units joins Amount, Amount_of_Quotes and Tax as string-typed quantities with no
        /// converter, so each must be parsed before any calculation.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Include)]
        public string Units { get; set; }
    }
}
