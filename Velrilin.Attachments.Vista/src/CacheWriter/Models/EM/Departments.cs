/*
 * Holds one department row for a company, keyed by EMCo and Department, with its GL company,
 * account strings and reviewer codes mapped to fixed JSON keys for Newtonsoft.Json. Members marked
 * NullValueHandling.Ignore are omitted from the output when null, and the rest follow the
 * serializer's default null handling.
 */
using PriviNia.Core.SchemaTools;
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;

namespace Velrilin.Attachments.Vista.CacheWriter.Models.EM
{
    public class Departments
    {
        [JsonProperty("EMCo")]
        public int EmCo { get; set; }

        [MaxLength(10)]
        [JsonProperty("Department")]
        public string  Department { get; set; }

        [MaxLength(30)]
        [JsonProperty("Description", NullValueHandling = NullValueHandling.Ignore)]
        public string  Description { get; set; }

        [MaxLength(3)]
        [JsonProperty("Reviewer", NullValueHandling = NullValueHandling.Ignore)]
        public string  Reviewer { get; set; }

        /// <summary>
        /// GlCo is a non-nullable int, so a JSON null fails deserialization and a missing key
        /// leaves 0.
        /// </summary>
        [JsonProperty("GLCo")]
        public int GlCo { get; set; }

        /// <summary>
        /// DepreciationAcct has no Ignore setting, unlike LaborFixedRateAcct, so this attribute
        /// does not drop a null value from the output.
        /// </summary>
        [MaxLength(20)]
        [JsonProperty("DepreciationAcct")]
        public string  DepreciationAcct { get; set; }

        [JsonProperty("Notes", NullValueHandling = NullValueHandling.Ignore)]
        public string Notes { get; set; }

        [MaxLength(20)]
        [JsonProperty("LaborFixedRateAcct", NullValueHandling = NullValueHandling.Ignore)]
        public string  LaborFixedRateAcct { get; set; }

        [JsonProperty("UniqueAttchID", NullValueHandling = NullValueHandling.Ignore)]
        public Guid? UniqueAttchId { get; set; }

        [MaxLength(3)]
        [JsonProperty("PurchReviewer", NullValueHandling = NullValueHandling.Ignore)]
        public string  PurchReviewer { get; set; }

        /// <summary>
        /// KeyId is an int here, so a JSON number beyond the int range fails deserialization.
        /// </summary>
        [JsonProperty("KeyID")]
        public int KeyId { get; set; }

        [MaxLength(10)]
        [JsonProperty("ReviewerGroup", NullValueHandling = NullValueHandling.Ignore)]
        public string  ReviewerGroup { get; set; }
    }
}
