/*
 * A JSON-mapped record of per-company settings made of dates, counters and one-character string
 * codes. Only Notes and UniqueAttchID carry Ignore, so under default settings the other string
 * codes are written as null rather than dropped. The non-nullable DateTime and int members cannot
 * accept a JSON null.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using NullValueHandling = Newtonsoft.Json.NullValueHandling;

namespace Velrilin.Attachments.Vista.CacheWriter.Models.GL
{
    public class CompanyParameters
    {
        [JsonProperty("GLCo")]
        public int GLCo { get; set; }

        [JsonProperty("Consolid")]
        [MaxLength(1)]
        public string Consolid { get; set; }

        /// <summary>
        /// Non-nullable DateTime: a missing key leaves DateTime.MinValue and a JSON null throws, so
        /// a sender must supply every close date.
        /// </summary>
        [JsonProperty("LastMthSubClsd")]
        public DateTime LastMthSubClsd { get; set; }

        [JsonProperty("LastMthGLClsd")]
        public DateTime LastMthGLClsd { get; set; }

        /// <summary>
        /// Plain int; when the key is absent it reads as 0.
        /// </summary>
        [JsonProperty("MaxOpen")]
        public int MaxOpen { get; set; }

        [JsonProperty("CashAccrual")]
        [MaxLength(1)]
        public string CashAccrual { get; set; }

        [JsonProperty("Unbal")]
        [MaxLength(1)]
        public string Unbal { get; set; }

        [JsonProperty("AuditCoParams")]
        [MaxLength(1)]
        public string AuditCoParams { get; set; }

        [JsonProperty("AuditAccts")]
        [MaxLength(1)]
        public string AuditAccts { get; set; }

        [JsonProperty("AuditAutoJrnl")]
        [MaxLength(1)]
        public string AuditAutoJrnl { get; set; }

        [JsonProperty("AuditBals")]
        [MaxLength(1)]
        public string AuditBals { get; set; }

        [JsonProperty("AuditBudgets")]
        [MaxLength(1)]
        public string AuditBudgets { get; set; }

        [JsonProperty("AuditDetail")]
        [MaxLength(1)]
        public string AuditDetail { get; set; }

        [JsonProperty("Notes", NullValueHandling = NullValueHandling.Ignore)]
        public string Notes { get; set; }

        /// <summary>
        /// The C# names here keep the JSON casing (GLCo, UniqueAttchID), unlike sibling models, but
        /// the attribute pins the wire name either way, so renaming the property leaves the JSON
        /// unchanged.
        /// </summary>
        [JsonProperty("UniqueAttchID", NullValueHandling = NullValueHandling.Ignore)]
        public Guid? UniqueAttchID { get; set; }

        [JsonProperty("XCompJrnlEntryYN")]
        [MaxLength(1)]
        public string XCompJrnlEntryYN { get; set; }

        [JsonProperty("KeyID")]
        public int KeyId { get; set; }

        /// <summary>
        /// Same rule as the earlier close dates: these are required and never null.
        /// </summary>
        [JsonProperty("LastMthAPClsd")]
        public DateTime LastMthAPClsd { get; set; }

        [JsonProperty("LastMthARClsd")]
        public DateTime LastMthARClsd { get; set; }

        [JsonProperty("AttachBatchReportsYN")]
        [MaxLength(1)]
        public string AttachBatchReportsYN { get; set; }

        [JsonProperty("FMConsolid")]
        [MaxLength(1)]
        public string FMConsolid { get; set; }
    }
}
