/*
 * Json.NET model for one company's subcontract parameters, most of them one-character flag strings
 * limited by MaxLength(1). Only the properties marked NullValueHandling.Ignore are dropped from
 * the JSON when null; the other string flags are written as explicit nulls.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using PriviNia.Core.SchemaTools;

namespace Velrilin.Attachments.Vista.CacheWriter.Models.SL
{
    public class CompanyParameter
    {
        [JsonProperty("SLCo")]
		public int SLCo { get; set; }
		
        [JsonProperty("CmtdDetailToJC")]
        [MaxLength(1)]
		public string CmtdDetailToJC { get; set; }
		
        [JsonProperty("AuditCoParams")]
        [MaxLength(1)]
		public string AuditCoParams { get; set; }
		
        [JsonProperty("AuditSLs")]
        [MaxLength(1)]
		public string AuditSLs { get; set; }
		
        [JsonProperty("Notes", NullValueHandling = NullValueHandling.Ignore)]
		public string Notes { get; set; }
		
        [JsonProperty("UniqueAttchID", NullValueHandling = NullValueHandling.Ignore)]
		public Guid? UniqueAttchID { get; set; }
		
        [JsonProperty("AuditSLCompliance")]
        [MaxLength(1)]
		public string AuditSLCompliance { get; set; }
		
        /// <summary>
        /// As a value type, KeyID always appears in the output, and holds 0 when unset.
        /// </summary>
        [JsonProperty("KeyID")]
		public long KeyID { get; set; }
		
        [JsonProperty("AttachBatchReportsYN")]
        [MaxLength(1)]
		public string AttachBatchReportsYN { get; set; }
		
        [JsonProperty("EnforceSLCatchup")]
        [MaxLength(1)]
		public string EnforceSLCatchup { get; set; }
		
        [JsonProperty("AllowExceededClaimEntryYN")]
        [MaxLength(1)]
		public string AllowExceededClaimEntryYN { get; set; }
		
        /// <summary>
        /// Unlike the other flags, this one is omitted from the JSON entirely when null rather than
        /// written as null.
        /// </summary>
        [JsonProperty("EnforcePhaseCTestLimit", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(1)]
		public string EnforcePhaseCTestLimit { get; set; }
		
    }
}
