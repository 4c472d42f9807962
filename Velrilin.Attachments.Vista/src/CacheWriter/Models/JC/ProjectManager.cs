/*
 * A JSON-mapped contact record for one manager within a company. The two ints are always written,
 * and Name is written even when null. Every contact channel is an optional string that is omitted
 * from output when null.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using NullValueHandling = Newtonsoft.Json.NullValueHandling;

namespace Velrilin.Attachments.Vista.CacheWriter.Models.JC
{
    public class ProjectManager
    {
        [JsonProperty("JCCo")]
        public int JCCo { get; set; }

        [JsonProperty("ProjectMgr")]
        public int ProjectMgr { get; set; }

        /// <summary>
        /// Name has no Ignore, so a null name is written as null rather than dropped, unlike the
        /// contact fields below.
        /// </summary>
        [JsonProperty("Name")]
        [MaxLength(30)]
        public string Name { get; set; }

        [JsonProperty("Phone", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string Phone { get; set; }

        [JsonProperty("FAX", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string FAX { get; set; }

        [JsonProperty("MobilePhone", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string MobilePhone { get; set; }

        [JsonProperty("Pager", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string Pager { get; set; }

        /// <summary>
        /// Internet and Email allow 60 characters against 20 for the phone-style fields; only code
        /// that reads the DataAnnotations checks these limits, not Newtonsoft.
        /// </summary>
        [JsonProperty("Internet", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(60)]
        public string Internet { get; set; }

        [JsonProperty("Email", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(60)]
        public string Email { get; set; }

        [JsonProperty("UniqueAttchID", NullValueHandling = NullValueHandling.Ignore)]
        public Guid? UniqueAttchId { get; set; }

        /// <summary>
        /// The property is KeyID here but KeyId in sibling models; the attribute keeps the JSON key
        /// identical.
        /// </summary>
        [JsonProperty("KeyID")]
        public int KeyID { get; set; }
    }
}
