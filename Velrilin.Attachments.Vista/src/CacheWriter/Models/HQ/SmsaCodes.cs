using Newtonsoft.Json;
using PriviNia.Core.SchemaTools;
using System;
using System.ComponentModel.DataAnnotations;

namespace Velrilin.Attachments.Vista.CacheWriter.Models.HQ
{
    /*
  {
    "$id": "3",
    "Entity": "SmsaCodes",
    "Action": "update",
    "Contents": {
      "$id": "4",
      "SMSACode": "Aboriginal ",
      "Description": "Aboriginal ",
      "MinGoal": 0,
      "FemGoal": 0,
      "Notes": "",
      "UniqueAttchID": "5BB77587-2148-E611-82BD-000D608637AE",
      "KeyID": 595195
    }
  }
  {
    "$id": "5",
    "Entity": "SmsaCodes",
    "Action": "update",
    "Contents": {
      "$id": "6",
      "SMSACode": "General     ",
      "Description": "General     ",
      "MinGoal": 30.000000,
      "FemGoal": 70.000000,
      "Notes": "",
      "UniqueAttchID": "5AF53422-3D32-ED11-AB5A-6085808F3F1B",
      "KeyID": 595196
    }
  }
  {
    "$id": "7",
    "Entity": "SmsaCodes",
    "Action": "update",
    "Contents": {
      "$id": "8",
      "SMSACode": "LRC         ",
      "Description": "Large Purchase Contracts",
      "MinGoal": 0,
      "FemGoal": 0,
      "Notes": "",
      "UniqueAttchID": "76FBE5C5-E13F-ED11-AB5B-6085808F3F1B",
      "KeyID": 595199
    }
  }
*/
    public class SmsaCodes
    {
        /// <summary>
        /// JSON name is "SMSACode"; padded values like "General     " are twelve characters, within
        /// MaxLength(12).
        /// </summary>
        [JsonProperty("SMSACode"), MaxLength(12)]
        public string SmsaCode { get; set; }
        [JsonProperty("Description", NullValueHandling = NullValueHandling.Ignore), MaxLength(30)]
        public string Description { get; set; }
        /// <summary>
        /// Samples send both 0 and 30.000000; DecimalConverter reads either form into decimal.
        /// </summary>
        [JsonProperty("MinGoal")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal MinGoal { get; set; }
        /// <summary>
        /// Non-nullable, so a missing FemGoal becomes 0 and a JSON null does not fit.
        /// </summary>
        [JsonProperty("FemGoal")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal FemGoal { get; set; }
        [JsonProperty("Notes", NullValueHandling = NullValueHandling.Ignore)]
        public string Notes { get; set; }
        [JsonProperty("UniqueAttchID", NullValueHandling = NullValueHandling.Ignore)]
        public Guid? UniqueAttchId { get; set; }
        [JsonProperty("KeyID")]
        public int KeyId { get; set; }
    }
}
