/*
 * A data class for one department record as Json.NET maps it, holding key, description, account
 * and note fields, with no behaviour. Unlike ContractMaster, JcCo, GlCo and KeyId are non-nullable
 * ints, so they are always written and an explicit JSON null for any of them fails
 * deserialization.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;

namespace Velrilin.Attachments.Vista.CacheWriter.Models.JC
{
    public class DepartmentMaster
    {
        [JsonProperty("JCCo")]
        public int JcCo { get; set; }

        [JsonProperty, MaxLength(10)]
        public string Department { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore), MaxLength(30)]
        public string Description { get; set; }

        /// <summary>
        /// The JSON key is GLCo, and the value stays 0 when the key is absent.
        /// </summary>
        [JsonProperty("GLCo")]
        public int GlCo { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore), MaxLength(20)]
        public string OpenRevAcct { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore), MaxLength(20)]
        public string ClosedRevAcct { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Notes { get; set; }

        [JsonProperty("UniqueAttchID", NullValueHandling = NullValueHandling.Ignore)]
        public Guid? UniqueAttchId { get; set; }

        [JsonProperty("KeyID")]
        public int KeyId { get; set; }
    }
}
