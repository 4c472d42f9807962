using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;

namespace Velrilin.Attachments.Vista.CacheWriter.Models.HQ
{
    /* {
    "$id": "4",
    "Entity": "ReasonCode",
    "Action": "update",
    "Contents": {
        "$id": "5",
        "ReasonCode": "40104    ",
        "Description": "Post-delivery"
    }
}
{
    "$id": "6",
    "Entity": "ReasonCode",
    "Action": "update",
    "Contents": {
        "$id": "7",
        "ReasonCode": "43000    ",
        "Description": "Scheduling Service"
    }
}
{
    "$id": "8",
    "Entity": "ReasonCode",
    "Action": "update",
    "Contents": {
        "$id": "9",
        "ReasonCode": "40201    ",
        "Description": "Wrong Produce"
    }
}
*/
    public class ReasonCode
    {
        /// <summary>
        /// Sample codes arrive right-padded with spaces, so "40104    " is nine characters;
        /// trimming is not done here, and the padding counts against MaxLength(10).
        /// </summary>
        [JsonProperty("ReasonCode"), MaxLength(10)]
        public string ReasonCodeId { get; set; }
        [JsonProperty("Description", NullValueHandling = NullValueHandling.Ignore), MaxLength(30)]
        public string Description { get; set; }
        [JsonProperty("Notes", NullValueHandling = NullValueHandling.Ignore)]
        public string Notes { get; set; }
        /// <summary>
        /// Ignored when null, so a JSON null leaves the property at its default rather than
        /// assigning it.
        /// </summary>
        [JsonProperty("UniqueAttchID", NullValueHandling = NullValueHandling.Ignore)]
        public Guid? UniqueAttchId { get; set; }
        /// <summary>
        /// Not nullable: a missing KeyID deserializes as 0, which cannot be told apart from a real
        /// zero key.
        /// </summary>
        [JsonProperty("KeyID")]
        public int KeyId { get; set; }
    }
}
