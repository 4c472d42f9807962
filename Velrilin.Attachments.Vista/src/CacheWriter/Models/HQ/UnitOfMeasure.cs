/*
 * Deserializes one UnitOfMeasure entry's Contents object with Newtonsoft.Json attributes, applying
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
    "Entity": "UnitOfMeasure",
    "Action": "update",
    "Contents": {
      "$id": "4",
      "UM": "AMP",
      "Description": "Ampoule              ",
      "ExcludeFromLookup": "N",
      "Notes": "",
      "UniqueAttchID": "E86B795D-D1F4-DA11-B068-001422EE4313",
      "KeyID": 598084
    }
  }
  */
    public class UnitOfMeasure
    {
        /// <summary>
        /// The JSON key "UM" binds to Um; MaxLength(3) fits unpadded codes such as "AMP".
        /// </summary>
        [JsonProperty("UM"), MaxLength(3)]
        public string Um { get;set; }
        [JsonProperty("Description", NullValueHandling = NullValueHandling.Ignore), MaxLength(30)]
        public string Description { get; set; }
        [JsonProperty("Notes", NullValueHandling = NullValueHandling.Ignore)]
        public string Notes { get; set; }
        /// <summary>
        /// A JSON null leaves the Guid null, and a null value is left out when serialized.
        /// </summary>
        [JsonProperty("UniqueAttchID", NullValueHandling = NullValueHandling.Ignore)]
        public Guid? UniqueAttchId { get; set; }
        [JsonProperty("KeyID")]
        public int KeyId { get; set; }
        /// <summary>
        /// A one-character flag such as "N"; a null value is still written when serialized.
        /// </summary>
        [JsonProperty("ExcludeFromLookup"), MaxLength(1)]
        public string ExcludeFromLookup { get; set; }
    }
}
