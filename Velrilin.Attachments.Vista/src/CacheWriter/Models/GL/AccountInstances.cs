/*
 * A JSON-mapped record carrying a company, a part number and an instance string. Optional members
 * are nullable and marked Ignore, so nulls are omitted on write. The MaxLength values are
 * DataAnnotations metadata and take effect only where a validator reads them.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using NullValueHandling = Newtonsoft.Json.NullValueHandling;

namespace Velrilin.Attachments.Vista.CacheWriter.Models.GL
{
    public class AccountInstances
    {
        [JsonProperty("GLCo")]
        public int GlCo { get; set; }

        [JsonProperty("Description", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string Description { get; set; }

        [JsonProperty("PartNo")]
        public int PartNo { get; set; }

        [JsonProperty("Instance")]
        [MaxLength(20)]
        public string Instance { get; set; }

        [JsonProperty("UniqueAttchID", NullValueHandling = NullValueHandling.Ignore)]
        public Guid? UniqueAttchId { get; set; }

        /// <summary>
        /// Unlike the categories below, this int cannot hold null, so a JSON null here fails
        /// deserialization.
        /// </summary>
        [JsonProperty("KeyID")]
        public int KeyId { get; set; }

        /// <summary>
        /// Nullable ints with Ignore: a null category is dropped from output rather than written as
        /// 0, and a JSON null reads back as null.
        /// </summary>
        [JsonProperty("MajorCategory", NullValueHandling = NullValueHandling.Ignore)]
        public int? MajorCategory { get; set; }

        [JsonProperty("MinorCategory", NullValueHandling = NullValueHandling.Ignore)]
        public int? MinorCategory { get; set; }
    }
}
