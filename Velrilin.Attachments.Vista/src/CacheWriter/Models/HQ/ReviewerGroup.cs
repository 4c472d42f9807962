using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Velrilin.Attachments.Vista.CacheWriter.Models.HQ
{
    /*
    {
  "$id": "3",
  "Entity": "ReviewerGroup",
  "Action": "update",
  "Contents": {
    "$id": "4",
    "ReviewerGroup": "B1        ",
    "Description": "A/P Invoice Review  ",
    "ResponsiblePerson": "B1 ",
    "ReviewerGroupType": 0,
    "ActionOnChangedData": 0,
    "AllowUpLevelApproval": 0,
    "EmailOptOnRejOriginator": "Y",
    "EmailOptOnRejResponsiblePerson": "Y",
    "EmailOptOnRejReviewerApproved": "Y",
    "Notes": null,
    "UniqueAttchID": "B83BA488-162E-E511-8228-000D608637AE",
    "KeyID": 595396,
    "ApplyThreshToLineYN": "N",
    "Reviewers": [
      {
        "$id": "5",
        "Reviewer": "B32",
        "UniqueAttchID": "11985457-6029-E511-8229-000D608637AE",
        "KeyID": 595397,
        "Active": "Y"
      },
      {
        "$id": "6",
        "Reviewer": "B12",
        "UniqueAttchID": "14985457-6029-E511-8229-000D608637AE",
        "KeyID": 595403,
        "Active": "Y"
      },
      {
        "$id": "7",
        "Reviewer": "B1",
        "UniqueAttchID": "17985457-6029-E511-8229-000D608637AE",
        "KeyID": 595406,
        "Active": "Y"
      },
      {
        "$id": "8",
        "Reviewer": "B5",
        "UniqueAttchID": "16985457-6029-E511-8229-000D608637AE",
        "KeyID": 595407,
        "Active": "Y"
      },
      {
        "$id": "9",
        "Reviewer": "B6",
        "UniqueAttchID": "15985457-6029-E511-8229-000D608637AE",
        "KeyID": 595408,
        "Active": "Y"
      },
      {
        "$id": "10",
        "Reviewer": "B3",
        "UniqueAttchID": "2A968B74-3A94-E711-8221-000D608637AE",
        "KeyID": 596177,
        "Active": "Y"
      }
    ],
    "Active": "Y",
    "BPCNotes": "DEFAULT === A/P INVOICE"
  }
}
*/
    public class ReviewerGroup
    {
        /// <summary>
        /// Sample "B1        " is padded to exactly ten characters.
        /// </summary>
        [JsonProperty("ReviewerGroup"), MaxLength(10)]
        public string ReviewerGroupId { get; set; }
        [JsonProperty("Description", NullValueHandling = NullValueHandling.Ignore), MaxLength(30)]
        public string Description { get; set; }
        /// <summary>
        /// Sample sends "B1 ", padded to three characters, exactly MaxLength(3); a longer value
        /// would exceed it.
        /// </summary>
        [JsonProperty("ResponsiblePerson"), MaxLength(3)]
        public string ResponsiblePerson { get; set; }
        /// <summary>
        /// ReviewerGroupType, ActionOnChangedData and AllowUpLevelApproval are integer codes, 0 in
        /// the sample; an absent value also reads as 0.
        /// </summary>
        [JsonProperty("ReviewerGroupType")]
        public int ReviewerGroupType { get; set; }
        [JsonProperty("ActionOnChangedData")]
        public int ActionOnChangedData { get; set; }
        [JsonProperty("AllowUpLevelApproval")]
        public int AllowUpLevelApproval { get; set; }
        /// <summary>
        /// These three email options are one-character flags, "Y" in the sample.
        /// </summary>
        [JsonProperty("EmailOptOnRejOriginator"), MaxLength(1)]
        public string EmailOptOnRejOriginator { get; set; }
        [JsonProperty("EmailOptOnRejResponsiblePerson"), MaxLength(1)]
        public string EmailOptOnRejResponsiblePerson { get; set; }
        [JsonProperty("EmailOptOnRejReviewerApproved"), MaxLength(1)]
        public string EmailOptOnRejReviewerApproved { get; set; }
        /// <summary>
        /// Sample sends "Notes": null explicitly; Ignore leaves the property null either way.
        /// </summary>
        [JsonProperty("Notes", NullValueHandling = NullValueHandling.Ignore)]
        public string Notes { get; set; }
        [JsonProperty("UniqueAttchID", NullValueHandling = NullValueHandling.Ignore)]
        public Guid? UniqueAttchId { get; set; }
        [JsonProperty("KeyID")]
        public int KeyId { get; set; }
        [JsonProperty("ApplyThreshToLineYN"), MaxLength(1)]
        public string ApplyThreshToLineYn { get; set; }
        [JsonProperty("Active"), MaxLength(1)]
        public string Active { get; set; }
        /// <summary>
        /// Element type is HqReviewer, whose casing differs from the HQReviewer class defined
        /// alongside; the sample entries carry Reviewer, UniqueAttchID, KeyID and Active. BPCNotes
        /// in the sample has no property and is dropped.
        /// </summary>
        [JsonProperty("Reviewers", NullValueHandling = NullValueHandling.Ignore)]
        public IEnumerable<HqReviewer> Reviewers { get; set; }
    }
}
