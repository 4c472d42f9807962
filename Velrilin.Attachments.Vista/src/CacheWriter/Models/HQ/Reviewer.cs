/*
 * Json.NET models for a reviewer's place in a reviewer group and for a user linked to a reviewer.
 * Each type has one JsonIgnore property, ReviewerGroupKeyId on HqReviewer and Reviewer on
 * HQReviewerUser, that never appears in JSON and stays at its default after deserializing until
 * code sets it.
 */
using System;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
using PriviNia.Core.SchemaTools;

namespace Velrilin.Attachments.Vista.CacheWriter.Models.HQ
{
    public class HqReviewer
    {
        [JsonProperty("ReviewerGroup")]
        [MaxLength(10)]
        public string ReviewerGroup { get; set; }

        [JsonProperty("Reviewer")]
        [MaxLength(3)]
        public string Reviewer { get; set; }

        /// <summary>
        /// ApprovalSeq is a required int, and it is written as 0 when unset.
        /// </summary>
        [JsonProperty("ApprovalSeq")]
        public int ApprovalSeq { get; set; }

        [JsonProperty("ApproveWithoutData")]
        [MaxLength(1)]
        public string ApproveWithoutData { get; set; }

        /// <summary>
        /// ThresholdAmount is nullable and omitted when null. Non-null values are read and written
        /// through DecimalConverter.
        /// </summary>
        [JsonProperty("ThresholdAmount", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ThresholdAmount { get; set; }

        [JsonProperty("Notes", NullValueHandling = NullValueHandling.Ignore)]
        public string Notes { get; set; }

        [JsonProperty("Active")]
        [MaxLength(1)]
        public string Active { get; set; }

        /// <summary>
        /// ReviewerGroupKeyId is ignored by Json.NET, so it stays 0 after deserializing unless code
        /// assigns it.
        /// </summary>
        [JsonIgnore]
        public int ReviewerGroupKeyId { get; set; }
    }

    public class HQReviewerUser
    {
        [JsonProperty("VPUserName")]
        [MaxLength(128)]
        public string VPUserName { get; set; }

        /// <summary>
        /// The JSON key here is spelled UniqueAttachID, not the UniqueAttchID used by the other
        /// models, so payloads must use this exact spelling for the value to bind.
        /// </summary>
        [JsonProperty("UniqueAttachID", NullValueHandling = NullValueHandling.Ignore)]
        public Guid? UniqueAttachId { get; set; }

        [JsonProperty("KeyID")]
        public int KeyId { get; set; }

        /// <summary>
        /// Reviewer is excluded from JSON on this type, whereas HqReviewer serializes its Reviewer,
        /// so any link between the two has to be set in code.
        /// </summary>
        [JsonIgnore]
        public string Reviewer { get; set; }
    }
}
