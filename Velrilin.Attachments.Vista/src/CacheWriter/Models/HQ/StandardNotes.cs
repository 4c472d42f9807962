using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;

namespace Velrilin.Attachments.Vista.CacheWriter.Models.HQ
{
    /*
  {
    "$id": "3",
    "Entity": "StandardNotes",
    "Action": "update",
    "Contents": {
      "$id": "4",
      "StdNote": "          ",
      "Description": "",
      "CreatedBy": "",
      "CreationDate": null,
      "Notes": "",
      "UniqueAttchID": "CE6D6052-2F3A-E411-8229-000D608637AE",
      "KeyID": 595607
    }
  }
  {
    "$id": "5",
    "Entity": "StandardNotes",
    "Action": "update",
    "Contents": {
      "$id": "6",
      "StdNote": "Test        ",
      "Description": "Test              ",
      "CreationDate": "2018-04-18T00:00:00",
      "Notes": "",
      "UniqueAttchID": "588671F2-2A3A-E411-8229-000D608637AE",
      "KeyID": 595608
    }
  }
    */
    public class StandardNotes
    {
        /// <summary>
        /// One sample sends ten spaces as the code, so a whitespace-only key can arrive and is kept
        /// as is.
        /// </summary>
        [JsonProperty("StdNote"), MaxLength(10)]
        public string StdNote { get; set; }
        [JsonProperty("Description", NullValueHandling = NullValueHandling.Ignore), MaxLength(30)]
        public string Description { get; set; }
        /// <summary>
        /// The second sample omits CreatedBy, leaving it null; the first sends an empty string,
        /// which stays empty.
        /// </summary>
        [JsonProperty("CreatedBy", NullValueHandling = NullValueHandling.Ignore), MaxLength(20)]
        public string CreatedBy { get; set; }
        /// <summary>
        /// A null or missing CreationDate leaves this null; "2018-04-18T00:00:00" carries no
        /// offset.
        /// </summary>
        [JsonProperty("CreationDate", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? CreationDate { get; set; }
        [JsonProperty("Notes", NullValueHandling = NullValueHandling.Ignore)]
        public string Notes { get; set; }
        [JsonProperty("UniqueAttchID", NullValueHandling = NullValueHandling.Ignore)]
        public Guid? UniqueAttchId { get; set; }
        [JsonProperty("KeyID")]
        public int KeyId { get; set; }
    }
}
