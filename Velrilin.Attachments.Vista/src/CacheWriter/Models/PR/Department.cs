/*
 * Maps a department record to JSON through Newtonsoft.Json attributes. Optional text fields are
 * omitted when null, and length limits are declared only as metadata.
 */
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;

namespace Velrilin.Attachments.Vista.CacheWriter.Models.PR
{
    public class Department
    {
        [JsonProperty("Description", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string Description { get; set; }

        [JsonProperty("EMFixedRateGLAcct", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string EmFixedRateGlAcct { get; set; }

        /// <summary>
        /// GlCo and PrCo are long here, so unlike the int fields in CompanyParameters they accept
        /// numbers beyond the int range. A missing key still yields 0.
        /// </summary>
        [JsonProperty("GLCo")]
        public long GlCo { get; set; }

        [JsonProperty("JCFixedRateGLAcct", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string JcFixedRateGlAcct { get; set; }

        [JsonProperty("KeyID")]
        public int KeyId { get; set; }

        [JsonProperty("Notes", NullValueHandling = NullValueHandling.Ignore)]
        public string Notes { get; set; }

        [JsonProperty("PRCo")]
        public long PrCo { get; set; }

        [JsonProperty("PRDept")]
        [MaxLength(10)]
        public string PrDept { get; set; }

        [JsonProperty("SMFixedRateGLAcct", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string SmFixedRateGlAcct { get; set; }
    }
}
