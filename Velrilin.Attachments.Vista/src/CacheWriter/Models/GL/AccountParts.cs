/*
 * A JSON-mapped record pairing a company and a part number with an optional description and
 * attachment id. Members marked Ignore vanish from output when null.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using NullValueHandling = Newtonsoft.Json.NullValueHandling;

namespace Velrilin.Attachments.Vista.CacheWriter.Models.GL
{
    public class AccountParts
    {
        [JsonProperty("GLCo")]
        public int GlCo { get; set; }

        [JsonProperty("Description", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string Description { get; set; }

        /// <summary>
        /// Plain int: a missing key leaves 0, which is indistinguishable from a real part number of
        /// zero.
        /// </summary>
        [JsonProperty("PartNo")]
        public int PartNo { get; set; }

        [JsonProperty("UniqueAttchID", NullValueHandling = NullValueHandling.Ignore)]
        public Guid? UniqueAttchId { get; set; }

        [JsonProperty("KeyID")]
        public int KeyId { get; set; }
    }
}
