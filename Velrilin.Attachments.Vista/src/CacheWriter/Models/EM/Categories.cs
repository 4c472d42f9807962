/*
 * Holds one category row for a company, keyed by EMCo and Category. JsonProperty fixes each JSON
 * key independently of the C# property's casing. Nullable or Ignore-marked members may be absent,
 * and MaxLength limits apply only when a DataAnnotations validator runs.
 */
using PriviNia.Core.SchemaTools;
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;

namespace Velrilin.Attachments.Vista.CacheWriter.Models.EM
{
    public class Categories
    {
        [JsonProperty("EMCo")]
        public int EmCo { get; set; }

        [MaxLength(10)]
        [JsonProperty("Category")]
        public string  Category { get; set; }

        [MaxLength(30)]
        [JsonProperty("Description", NullValueHandling = NullValueHandling.Ignore)]
        public string  Description { get; set; }

        [MaxLength(1)]
        [JsonProperty("JobFlag")]
        public string  JobFlag { get; set; }

        [MaxLength(10)]
        [JsonProperty("PRClass", NullValueHandling = NullValueHandling.Ignore)]
        public string  PrClass { get; set; }

        /// <summary>
        /// int? lets this key be null or missing, and with Ignore a null PrCo is left out of the
        /// output.
        /// </summary>
        [JsonProperty("PRCo", NullValueHandling = NullValueHandling.Ignore)]
        public int? PrCo { get; set; }

        [JsonProperty("Notes", NullValueHandling = NullValueHandling.Ignore)]
        public string Notes { get; set; }

        [JsonProperty("UniqueAttchID", NullValueHandling = NullValueHandling.Ignore)]
        public Guid? UniqueAttchId { get; set; }

        [JsonProperty("KeyID")]
        public int KeyId { get; set; }
    }
}
