/*
 * Describes the JSON shape of a payroll craft-class record for Newtonsoft serialization, one
 * property per field. JsonProperty names match the C# names. NullValueHandling.Include makes a
 * null value be written as an explicit null even when the serializer is set to ignore nulls.
 * Decimal fields go through DecimalConverter. MaxLength records the longest allowed text.
 */
using System;
using Newtonsoft.Json;
using PriviNia.Core.SchemaTools;
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace Velrilin.Attachments.Vista.pr.v2.crafts._Models
{
    public class CraftClassesAttributes
    {
        /// <summary>
        /// Plain int, so a missing PRCo deserializes as 0.
        /// </summary>
        [JsonProperty("PRCo")]
        public int PRCo { get; set; }

        [MaxLength(10)]
        [JsonProperty("Craft")]
        public string Craft { get; set; }

        [MaxLength(10)]
        [JsonProperty("Class")]
        public string Class { get; set; }

        [MaxLength(30)]
        [JsonProperty("Description", NullValueHandling = NullValueHandling.Include)]
        public string Description { get; set; }

        [MaxLength(1)]
        [JsonProperty("EEOClass", NullValueHandling = NullValueHandling.Include)]
        public string EEOClass { get; set; }

        /// <summary>
        /// The Old/New pairs are independent values; nothing here relates them.
        /// </summary>
        [JsonConverter(typeof(DecimalConverter))]
        [JsonProperty("OldCapLimit")]
        public decimal OldCapLimit { get; set; }

        [JsonConverter(typeof(DecimalConverter))]
        [JsonProperty("NewCapLimit")]
        public decimal NewCapLimit { get; set; }

        [JsonProperty("Notes", NullValueHandling = NullValueHandling.Include)]
        public string Notes { get; set; }
        
        /// <summary>
        /// Nullable, so a record without an attachment keeps null and writes it out as null.
        /// </summary>
        [JsonProperty("UniqueAttchID", NullValueHandling = NullValueHandling.Include)]
        public Guid? UniqueAttchID { get; set; }

        [MaxLength(1)]
        [JsonProperty("WghtAvgOT")]
        public string WghtAvgOT { get; set; }

        /// <summary>
        /// Not nullable and has no Include setting; a missing KeyID reads as 0.
        /// </summary>
        [JsonProperty("KeyID")]
        public long KeyID { get; set; }

        [JsonConverter(typeof(DecimalConverter))]
        [JsonProperty("SuperWeeklyMin")]
        public decimal SuperWeeklyMin { get; set; }

        [MaxLength(1)]
        [JsonProperty("CalcMethod")]
        public string CalcMethod { get; set; }

        [JsonConverter(typeof(DecimalConverter))]
        [JsonProperty("OldBasicHourlyRate")]
        public decimal OldBasicHourlyRate { get; set; }

        [JsonConverter(typeof(DecimalConverter))]
        [JsonProperty("NewBasicHourlyRate")]
        public decimal NewBasicHourlyRate { get; set; }

        [JsonConverter(typeof(DecimalConverter))]
        [JsonProperty("OldFringeBenefitRate")]
        public decimal OldFringeBenefitRate { get; set; }

        [JsonConverter(typeof(DecimalConverter))]
        [JsonProperty("NewFringeBenefitRate")]
        public decimal NewFringeBenefitRate { get; set; }

        /// <summary>
        /// The only nullable decimal here, so an absent percent stays null instead of 0.
        /// </summary>
        [JsonConverter(typeof(DecimalConverter))]
        [JsonProperty("WagePct", NullValueHandling = NullValueHandling.Include)]
        public decimal? WagePct { get; set; }

        [MaxLength(2)]
        [JsonProperty("ApprenticeLevel", NullValueHandling = NullValueHandling.Include)]
        public string ApprenticeLevel { get; set; }

        /// <summary>
        /// Single-character code, like WghtAvgOT.
        /// </summary>
        [MaxLength(1)]
        [JsonProperty("WghtAvgOTAvgBy")]
        public string WghtAvgOTAvgBy { get; set; }
    }
}
