/*
 * A wide JSON-mapped record for one account row. Required members are plain ints or strings
 * without Ignore, while optional ones carry NullValueHandling.Ignore, so their nulls are left out
 * when serialized. The MaxLength values are DataAnnotations metadata that Newtonsoft does not
 * check, so an over-long string passes through unless a validator or data layer applies them.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using NullValueHandling = Newtonsoft.Json.NullValueHandling;

namespace Velrilin.Attachments.Vista.CacheWriter.Models.GL
{
    public class ChartOfAccounts
    {
        [JsonProperty("GLCo")]
        public int GlCo { get; set; }

        [JsonProperty("GLAcct")]
        [MaxLength(20)]
        public string GlAcct { get; set; }

        [JsonProperty("Description", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string Description { get; set; }

        /// <summary>
        /// These one-character codes are strings rather than char, so an empty string or a longer
        /// one still deserializes; only a validator reading MaxLength(1) rejects the longer one.
        /// </summary>
        [JsonProperty("AcctType")]
        [MaxLength(1)]
        public string AcctType { get; set; }

        [JsonProperty("SubType", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(1)]
        public string SubType { get; set; }

        [JsonProperty("NormBal", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(1)]
        public string NormBal { get; set; }

        [JsonProperty("InterfaceDetail")]
        [MaxLength(1)]
        public string InterfaceDetail { get; set; }

        [JsonProperty("Active")]
        [MaxLength(1)]
        public string Active { get; set; }

        /// <summary>
        /// Unlike CashOffAcct and CrossRefMemAcct, SummaryAcct has no Ignore, so under default
        /// settings a null value is written as an explicit null.
        /// </summary>
        [JsonProperty("SummaryAcct")]
        [MaxLength(20)]
        public string SummaryAcct { get; set; }

        [JsonProperty("CashAccrual")]
        [MaxLength(1)]
        public string CashAccrual { get; set; }

        [JsonProperty("CashOffAcct", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string CashOffAcct { get; set; }

        [JsonProperty("Notes", NullValueHandling = NullValueHandling.Ignore)]
        public string Notes { get; set; }

        /// <summary>
        /// Part1 to Part6 share the same 20-character limit, and each may be null and then omitted.
        /// </summary>
        [JsonProperty("Part1", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string Part1 { get; set; }

        [JsonProperty("Part2", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string Part2 { get; set; }

        [JsonProperty("Part3", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string Part3 { get; set; }

        [JsonProperty("Part4", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string Part4 { get; set; }

        [JsonProperty("Part5", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string Part5 { get; set; }

        [JsonProperty("Part6", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string Part6 { get; set; }

        [JsonProperty("AllParts", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string AllParts { get; set; }

        [JsonProperty("CrossRefMemAcct", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string CrossRefMemAcct { get; set; }

        [JsonProperty("UniqueAttchID", NullValueHandling = NullValueHandling.Ignore)]
        public Guid? UniqueAttchId { get; set; }

        /// <summary>
        /// KeyId and GlCo are the only plain ints here, so they are written every time and throw if
        /// the JSON holds null.
        /// </summary>
        [JsonProperty("KeyID")]
        public int KeyId { get; set; }

        [JsonProperty("ReviewerGroup", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string ReviewerGroup { get; set; }
    }
}
