/*
 * Describes one company parameter record as it is read from or written to JSON with
 * Newtonsoft.Json, using one auto-property per key. Each JsonProperty attribute fixes the JSON
 * key, so the key names stay the same even where the C# name differs, as with KeyId. Properties
 * marked NullValueHandling.Ignore are left out of the output when null, and the others are written
 * even as an explicit null. The MaxLength attributes are DataAnnotations metadata only: Json.NET
 * does not check them, so a longer string passes through unless something reads the attributes.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;

namespace Velrilin.Attachments.Vista.CacheWriter.Models.PR
{
    public class CompanyParameters
    {
        /// <summary>
        /// Non-nullable, so a payload without this key still yields 0 after deserialization, and
        /// that 0 is always written back out. GLCo, CMCo and JCCo behave the same way.
        /// </summary>
        [JsonProperty("PRCo")]
        public int PRCo { get; set; }

        [JsonProperty("GLCo")]
        public int GLCo { get; set; }

        /// <summary>
        /// With Ignore, a null Jrnl is left out of the output entirely instead of appearing as
        /// null. On read, an absent or null key leaves the property null. The two-character limit
        /// is only declared here.
        /// </summary>
        [JsonProperty("Jrnl", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(2)]
        public string Jrnl { get; set; }

        /// <summary>
        /// A one-character string with no null handling set, so a null value is serialized as
        /// "GLInterface": null. Every later one-character string except EmailPassOption has this
        /// same shape.
        /// </summary>
        [JsonProperty("GLInterface")]
        [MaxLength(1)]
        public string GLInterface { get; set; }

        [JsonProperty("CMCo")]
        public int CMCo { get; set; }

        /// <summary>
        /// Nullable with Ignore, so an absent APCo stays null instead of collapsing to 0 as CMCo
        /// does. EMCo and SMCo follow the same rule.
        /// </summary>
        [JsonProperty("APCo", NullValueHandling = NullValueHandling.Ignore)]
        public int? APCo { get; set; }

        [JsonProperty("AutoOT")]
        [MaxLength(1)]
        public string AutoOT { get; set; }

        /// <summary>
        /// A short holds -32768 to 32767, so a JSON number outside that range fails conversion
        /// during deserialization rather than being truncated. CrewRegEC, CrewOTEC and CrewDblEC
        /// use the same type.
        /// </summary>
        [JsonProperty("OTEarnCode", NullValueHandling = NullValueHandling.Ignore)]
        public short? OTEarnCode { get; set; }

        [JsonProperty("JCCo")]
        public int JCCo { get; set; }

        [JsonProperty("AllowNoPhase")]
        [MaxLength(1)]
        public string AllowNoPhase { get; set; }

        [JsonProperty("JCInterface")]
        [MaxLength(1)]
        public string JCInterface { get; set; }

        [JsonProperty("InsByPhase")]
        [MaxLength(1)]
        public string InsByPhase { get; set; }

        [JsonProperty("JCICraftClass")]
        [MaxLength(1)]
        public string JCICraftClass { get; set; }

        [JsonProperty("JCICrew")]
        [MaxLength(1)]
        public string JCICrew { get; set; }

        [JsonProperty("JCIEmployee")]
        [MaxLength(1)]
        public string JCIEmployee { get; set; }

        [JsonProperty("JCIFactor")]
        [MaxLength(1)]
        public string JCIFactor { get; set; }

        [JsonProperty("JCIEarnType")]
        [MaxLength(1)]
        public string JCIEarnType { get; set; }

        [JsonProperty("JCIShift")]
        [MaxLength(1)]
        public string JCIShift { get; set; }

        [JsonProperty("JCIPostingDate")]
        [MaxLength(1)]
        public string JCIPostingDate { get; set; }

        [JsonProperty("JCILiabType")]
        [MaxLength(1)]
        public string JCILiabType { get; set; }

        [JsonProperty("JCIEquip")]
        [MaxLength(1)]
        public string JCIEquip { get; set; }

        [JsonProperty("JCIRevCode")]
        [MaxLength(1)]
        public string JCIRevCode { get; set; }

        [JsonProperty("EMCo", NullValueHandling = NullValueHandling.Ignore)]
        public int? EMCo { get; set; }

        [JsonProperty("EMUsage")]
        [MaxLength(1)]
        public string EMUsage { get; set; }

        [JsonProperty("EMInterface")]
        [MaxLength(1)]
        public string EMInterface { get; set; }

        [JsonProperty("EMRevEmployee")]
        [MaxLength(1)]
        public string EMRevEmployee { get; set; }

        [JsonProperty("EMRevPhase")]
        [MaxLength(1)]
        public string EMRevPhase { get; set; }

        [JsonProperty("EMRevPostingDate")]
        [MaxLength(1)]
        public string EMRevPostingDate { get; set; }

        [JsonProperty("EMCostEmployee")]
        [MaxLength(1)]
        public string EMCostEmployee { get; set; }

        /// <summary>
        /// Unlike the one-character flags, this property and OfficeLocal are optional and omitted
        /// when null. Their declared limits are 4 and 10 characters.
        /// </summary>
        [JsonProperty("OfficeState", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(4)]
        public string OfficeState { get; set; }

        [JsonProperty("OfficeLocal", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string OfficeLocal { get; set; }

        [JsonProperty("TaxStateOpt")]
        [MaxLength(1)]
        public string TaxStateOpt { get; set; }

        [JsonProperty("UnempStateOpt")]
        [MaxLength(1)]
        public string UnempStateOpt { get; set; }

        [JsonProperty("InsStateOpt")]
        [MaxLength(1)]
        public string InsStateOpt { get; set; }

        [JsonProperty("LocalOpt")]
        [MaxLength(1)]
        public string LocalOpt { get; set; }

        [JsonProperty("AuditCoParams")]
        [MaxLength(1)]
        public string AuditCoParams { get; set; }

        [JsonProperty("AuditEmployees")]
        [MaxLength(1)]
        public string AuditEmployees { get; set; }

        [JsonProperty("AuditAccums")]
        [MaxLength(1)]
        public string AuditAccums { get; set; }

        [JsonProperty("AuditPayHistory")]
        [MaxLength(1)]
        public string AuditPayHistory { get; set; }

        [JsonProperty("AuditDLs")]
        [MaxLength(1)]
        public string AuditDLs { get; set; }

        [JsonProperty("AuditCraftClass")]
        [MaxLength(1)]
        public string AuditCraftClass { get; set; }

        /// <summary>
        /// Notes has no MaxLength, so it carries no declared length limit at all, and it is dropped
        /// from the output when null.
        /// </summary>
        [JsonProperty("Notes", NullValueHandling = NullValueHandling.Ignore)]
        public string Notes { get; set; }

        [JsonProperty("CheckReportTitle", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(60)]
        public string CheckReportTitle { get; set; }

        /// <summary>
        /// On read, the JSON string must parse as a GUID. A null or absent key leaves the property
        /// null, and null is not written back.
        /// </summary>
        [JsonProperty("UniqueAttchID", NullValueHandling = NullValueHandling.Ignore)]
        public Guid? UniqueAttchID { get; set; }

        [JsonProperty("EFTReportTitle", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(60)]
        public string EFTReportTitle { get; set; }

        [JsonProperty("NonNegCheckPrint")]
        [MaxLength(1)]
        public string NonNegCheckPrint { get; set; }

        [JsonProperty("CrewRegEC", NullValueHandling = NullValueHandling.Ignore)]
        public short? CrewRegEC { get; set; }

        [JsonProperty("CrewOTEC", NullValueHandling = NullValueHandling.Ignore)]
        public short? CrewOTEC { get; set; }

        [JsonProperty("CrewDblEC", NullValueHandling = NullValueHandling.Ignore)]
        public short? CrewDblEC { get; set; }

        [JsonProperty("AuditTaxes")]
        [MaxLength(1)]
        public string AuditTaxes { get; set; }

        [JsonProperty("AuditStateIns")]
        [MaxLength(1)]
        public string AuditStateIns { get; set; }

        [JsonProperty("ExcludeSSN")]
        [MaxLength(1)]
        public string ExcludeSSN { get; set; }

        [JsonProperty("JCILiabFactor")]
        [MaxLength(1)]
        public string JCILiabFactor { get; set; }

        [JsonProperty("JCILiabShift")]
        [MaxLength(1)]
        public string JCILiabShift { get; set; }

        /// <summary>
        /// The C# name is KeyId but the JSON key stays KeyID because of the attribute, so renaming
        /// the property does not change the payload. As a plain int, it reads as 0 when the key is
        /// missing.
        /// </summary>
        [JsonProperty("KeyID")]
        public int KeyId { get; set; }

        [JsonProperty("AttachBatchReportsYN")]
        [MaxLength(1)]
        public string AttachBatchReportsYN { get; set; }

        [JsonProperty("AttachPayStubYN")]
        [MaxLength(1)]
        public string AttachPayStubYN { get; set; }

        /// <summary>
        /// Nullable int with Ignore, so both omitting the key and sending null leave it null.
        /// </summary>
        [JsonProperty("PayStubAttachTypeID", NullValueHandling = NullValueHandling.Ignore)]
        public int? PayStubAttachTypeID { get; set; }

        [JsonProperty("CheckReportTitleByEmp", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(60)]
        public string CheckReportTitleByEmp { get; set; }

        [JsonProperty("EFTReportTitleByEmp", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(60)]
        public string EFTReportTitleByEmp { get; set; }

        [JsonProperty("W2AuditYN")]
        [MaxLength(1)]
        public string W2AuditYN { get; set; }

        [JsonProperty("MessageFileStatusYN")]
        [MaxLength(1)]
        public string MessageFileStatusYN { get; set; }

        [JsonProperty("SMInterface")]
        [MaxLength(1)]
        public string SMInterface { get; set; }

        [JsonProperty("SMCo", NullValueHandling = NullValueHandling.Ignore)]
        public int? SMCo { get; set; }

        [JsonProperty("AutoOTUseVariableRatesYN")]
        [MaxLength(1)]
        public string AutoOTUseVariableRatesYN { get; set; }

        [JsonProperty("AutoOTUseHighestRateYN")]
        [MaxLength(1)]
        public string AutoOTUseHighestRateYN { get; set; }

        [JsonProperty("ReqStopTimeAfterStartTime")]
        [MaxLength(1)]
        public string ReqStopTimeAfterStartTime { get; set; }

        /// <summary>
        /// These six-character fields, like TCC and NAICSCode below, are optional strings whose
        /// lengths are declared but not checked during JSON conversion.
        /// </summary>
        [JsonProperty("CBNPayrollProgramAcct", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(6)]
        public string CBNPayrollProgramAcct { get; set; }

        [JsonProperty("QuebecFileNumber", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(6)]
        public string QuebecFileNumber { get; set; }

        [JsonProperty("TCC", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string TCC { get; set; }

        [JsonProperty("ForeignTransmitterYN")]
        [MaxLength(1)]
        public string ForeignTransmitterYN { get; set; }

        [JsonProperty("GenerateACAXmlOnSchemaErrorYN")]
        [MaxLength(1)]
        public string GenerateACAXmlOnSchemaErrorYN { get; set; }

        [JsonProperty("NAICSCode", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(6)]
        public string NAICSCode { get; set; }

        /// <summary>
        /// The only one-character string in the class marked with Ignore, so a null value is left
        /// out of the output rather than written as null.
        /// </summary>
        [JsonProperty("EmailPassOption", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(1)]
        public string EmailPassOption { get; set; }
    }
}
