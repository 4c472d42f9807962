/*
 * Deserializes one State entry's Contents object with Newtonsoft.Json attributes, applying
 * DataAnnotations MaxLength limits to its string fields.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;

namespace Velrilin.Attachments.Vista.CacheWriter.Models.HQ
{
    /*
  {
    "$id": "3",
    "Entity": "State",
    "Action": "update",
    "Contents": {
      "$id": "4",
      "State": "AA  ",
      "Name": "",
      "W2Name": "",
      "Notes": "",
      "UniqueAttchID": "D12DE1CC-BA13-E511-823D-000D608637AE",
      "KeyID": 33,
      "Country": "US"
    }
  }
  */
    public class State
    {
        /// <summary>
        /// The JSON key "State" binds to StateCode; padded samples like "AA  " fill all four
        /// characters of MaxLength(4).
        /// </summary>
        [JsonProperty("State"), MaxLength(4)]
        public string StateCode { get; set; }
        [JsonProperty("Name", NullValueHandling = NullValueHandling.Ignore), MaxLength(30)]
        public string Name { get; set; }
        [JsonProperty("W2Name", NullValueHandling = NullValueHandling.Ignore), MaxLength(10)]
        public string W2Name { get; set; }
        [JsonProperty("Notes", NullValueHandling = NullValueHandling.Ignore)]
        public string Notes { get; set; }
        [JsonProperty("UniqueAttchID", NullValueHandling = NullValueHandling.Ignore)]
        public Guid? UniqueAttchId { get; set; }
        /// <summary>
        /// KeyId is long here, unlike the int KeyId in the other HQ models shown.
        /// </summary>
        [JsonProperty("KeyID")]
        public long KeyId { get; set; }
        /// <summary>
        /// Country has no null handling setting, so a null Country is still written when
        /// serialized.
        /// </summary>
        [JsonProperty("Country"), MaxLength(2)]
        public string Country { get; set; }
    }
}
