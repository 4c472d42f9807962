/*
 * Holds a commitment change order as auto-properties serialized by Newtonsoft.Json, with no
 * behavior of its own. Almost every nullable property is marked NullValueHandling.Include, so a
 * null is written out as an explicit JSON null instead of being dropped. The output therefore
 * keeps a steady set of keys, apart from the two unmarked properties, which follow the serializer
 * settings. Bools are non-nullable and always present.
 */
using PriviNia.Core.ServiceConfigSchema.Attributes;
using Newtonsoft.Json;
using System;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.jc._1._Models
{
    public class CommitmentChangeOrder
    {
        /// <summary>
        /// Amount, Amount_of_Quotes and Tax are held as strings with no converter. No numeric
        /// parsing happens in this class, so any arithmetic needs a conversion first.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Include)]
        public string Amount { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Include)]
        public string Amount_of_Quotes { get; set; }

        [MaxLength(5)]
        [JsonProperty(NullValueHandling = NullValueHandling.Include)]
        public string Change_Order { get; set; }

        /// <summary>
        /// Commitment and Commitment_CO carry no JsonProperty, so their null handling comes from
        /// the serializer settings rather than from Include.
        /// </summary>
        [MaxLength(12)]
        public string Commitment { get; set; }

        [MaxLength(5)]
        public string Commitment_CO { get; set; }

        /// <summary>
        /// The notes and file-link fields allow up to 15999 characters, far wider than any other
        /// text field here.
        /// </summary>
        [MaxLength(15999)]
        [JsonProperty(NullValueHandling = NullValueHandling.Include)]
        public string Commitment_Co_File_Links { get; set; }

        [MaxLength(15999)]
        [JsonProperty(NullValueHandling = NullValueHandling.Include)]
        public string Commitment_Co_Notes { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Include)]
        public DateTime? Date { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Include)]
        public DateTime? Date_Stamp { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Include)]
        public DateTime? Date_Verbal_Notice_Recd { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Include)]
        public DateTime? Date_Written_Notice_Recd { get; set; }

        [MaxLength(30)]
        [JsonProperty(NullValueHandling = NullValueHandling.Include)]
        public string Description { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Include)]
        public string Doc_ID { get; set; }

        [MaxLength(10)]
        [JsonProperty(NullValueHandling = NullValueHandling.Include)]
        public string Extra { get; set; }

        [MaxLength(10)]
        [JsonProperty(NullValueHandling = NullValueHandling.Include)]
        public string Job { get; set; }

        [MaxLength(20)]
        [JsonProperty(NullValueHandling = NullValueHandling.Include)]
        public string Operator_Stamp { get; set; }

        [MaxLength(30)]
        [JsonProperty(NullValueHandling = NullValueHandling.Include)]
        public string Prepared_By { get; set; }

        /// <summary>
        /// Printed, Release_to_Accounting and the two notice-received flags are plain bools. They
        /// are always written and read as false when absent, so an unset flag cannot be told from a
        /// false one.
        /// </summary>
        public bool Printed { get; set; }

        public bool Release_to_Accounting { get; set; }

        [MaxLength(30)]
        [JsonProperty(NullValueHandling = NullValueHandling.Include)]
        public string Row_ID { get; set; }

        [MaxLength(20)]
        [JsonProperty(NullValueHandling = NullValueHandling.Include)]
        public string Row_Version { get; set; }

        [MaxLength(1000)]
        [JsonProperty(NullValueHandling = NullValueHandling.Include)]
        public string Scope { get; set; }

        [MaxLength(20)]
        [JsonProperty(NullValueHandling = NullValueHandling.Include)]
        public string Status { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Include)]
        public string Tax { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Include)]
        public TimeSpan? Time_Stamp { get; set; }

        [MaxLength(15)]
        [JsonProperty(NullValueHandling = NullValueHandling.Include)]
        public string Type { get; set; }

        [MaxLength(5)]
        [JsonProperty(NullValueHandling = NullValueHandling.Include)]
        public string UCOR { get; set; }

        [MaxLength(30)]
        [JsonProperty(NullValueHandling = NullValueHandling.Include)]
        public string Verbal_Notice_Recd_From { get; set; }

        /// <summary>
        /// Each notice flag sits beside a nullable date and a sender name. The types do not force
        /// these to agree, so a true flag with a null date can be represented.
        /// </summary>
        public bool Verbal_Notice_Received { get; set; }

        [MaxLength(30)]
        [JsonProperty(NullValueHandling = NullValueHandling.Include)]
        public string Written_Notice_Recd_From { get; set; }

        public bool Written_Notice_Received { get; set; }
    }
}
