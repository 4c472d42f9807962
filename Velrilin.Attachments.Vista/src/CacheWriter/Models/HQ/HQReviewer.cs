using PriviNia.Core.SchemaTools;

using Newtonsoft.Json;

using System;
using System.ComponentModel.DataAnnotations;

namespace Velrilin.Attachments.Vista.CacheWriter.Models.HQ
{
    /*
  {
    "$id": "3",
    "Entity": "HQReviewer",
    "Action": "update",
    "Contents": {
      "$id": "4",
      "Reviewer": "C12",
      "Name": "General Manager",
      "UniqueAttchID": "2193644B-2990-E811-8242-000D608637AE",
      "KeyID": 597153,
      "Active": "Y",
      "Users": [
        {
          "$id": "5",
          "UniqueAttchID": "F25C82FF-5990-E811-8242-000D608637AE",
          "KeyID": 597154,
          "Active": "Y"
        },
        {
          "$id": "6",
          "UniqueAttchID": "4832C25C-2994-E811-8242-000D608637AE",
          "KeyID": 597156,
          "Active": "Y"
        }
      ],
      "RevBillAddOnN128": 0,
      "RevBillAddOnN151": 0,
      "RevBillAddOnN167": 0,
      "RevBillAddOnN170": 0,
      "RevGetMemoPho": 0,
      "RevShopFinal": 0,
      "RevApproveTaxChg": 0
    }
  }
*/
    public class HQReviewer
    {
        /// <summary>
        /// MaxLength(3) matches sample values like "C12"; ReviewerGroup.ResponsiblePerson uses the
        /// same three-character limit.
        /// </summary>
        [JsonProperty("Reviewer"), MaxLength(3)]
        public string Reviewer { get; set; }
        [JsonProperty("Name", NullValueHandling = NullValueHandling.Ignore), MaxLength(30)]
        public string Name { get; set; }
        [JsonProperty("UniqueAttchID", NullValueHandling = NullValueHandling.Ignore)]
        public Guid? UniqueAttchId { get; set; }
        /// <summary>
        /// RevEmail does not appear in the sample payload, so it stays null when absent.
        /// </summary>
        [JsonProperty("RevEmail", NullValueHandling = NullValueHandling.Ignore), MaxLength(50)]
        public string RevEmail { get; set; }
        [JsonProperty("KeyID")]
        public int KeyId { get; set; }
        [JsonProperty("Active"), MaxLength(1)]
        public string Active { get; set; }
        /// <summary>
        /// No NullValueHandling here, so a JSON null sets Users to null; consumers must check
        /// before iterating. The sample's RevBillAddOn and Rev flag fields have no properties and
        /// are dropped.
        /// </summary>
        [JsonProperty("Users")]
        public HQReviewerUser[] Users { get; set; }
    }
}
