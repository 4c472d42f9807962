/*
 * Holds one job record as a flat set of auto-properties that Json.NET maps to and from JSON keys
 * of the same names. There are no methods and no shared state, so each instance is read and
 * written by whatever serializer the caller uses. The attributes on each member decide how it is
 * handled. Members marked with NullValueHandling.Ignore drop out of the output when null, and the
 * others are always written. MaxLength limits take effect only where code runs DataAnnotations
 * validation. The three decimal members pass through an external converter.
 */
#pragma warning disable 1591
#pragma warning disable 108
using System;

using System.ComponentModel.DataAnnotations;

using Newtonsoft.Json;

namespace Velrilin.Attachments.Vista.jc.v2.jobs
{
    /// <summary>
    /// When JSON is read into this class, each key is matched to the JsonProperty name of a member.
    /// A key that is absent leaves the member at its C# default: 0 for int, long and decimal, and
    /// null for string and the nullable types.
    /// </summary>
    public class JobsCache  
    {
        // Basic Job Identification Properties
        [JsonProperty("JCCo")]
        public int JCCo { get; set; }
        
        /// <summary>
        /// Job has no NullValueHandling setting, so a null Job is written as an explicit "Job":
        /// null. An 11-character value goes through JSON unchanged and fails only under
        /// Validator.TryValidateObject with validateAllProperties set to true.
        /// </summary>
        [JsonProperty("Job")]
        [MaxLength(10)]
        public string Job { get; set; }
        
        /// <summary>
        /// Because of Ignore, a null Description is left out of the output. An incoming
        /// "Description": null also leaves the property as it was instead of assigning null.
        /// </summary>
        [JsonProperty("Description", NullValueHandling=NullValueHandling.Ignore)]
        [MaxLength(60)]
        public string Description { get; set; }
        
        [JsonProperty("Contract", NullValueHandling=NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string Contract { get; set; }
        
        /// <summary>
        /// JobStatus is a non-nullable int, so a missing key yields 0. An explicit JSON null cannot
        /// be converted to int and makes deserialization throw.
        /// </summary>
        [JsonProperty("JobStatus")]
        public int JobStatus { get; set; }
        
        [JsonProperty("BidNumber", NullValueHandling=NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string BidNumber { get; set; }
        
        /// <summary>
        /// This is a one-character string with no Ignore setting, so the key is always present in
        /// output, even when it holds null.
        /// </summary>
        [JsonProperty("LockPhases")]
        [MaxLength(1)]
        public string LockPhases { get; set; }
        
        /// <summary>
        /// A nullable int keeps an absent manager apart from a manager numbered 0. When null, the
        /// key is omitted from the output.
        /// </summary>
        [JsonProperty("ProjectMgr", NullValueHandling=NullValueHandling.Ignore)]
        public int? ProjectMgr { get; set; }
        
        [JsonProperty("JobPhone", NullValueHandling=NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string JobPhone { get; set; }
        
        [JsonProperty("JobFax", NullValueHandling=NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string JobFax { get; set; }
        
        [JsonProperty("MailAddress", NullValueHandling=NullValueHandling.Ignore)]
        [MaxLength(60)]
        public string MailAddress { get; set; }
        
        [JsonProperty("MailCity", NullValueHandling=NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string MailCity { get; set; }
        
        [JsonProperty("MailState", NullValueHandling=NullValueHandling.Ignore)]
        [MaxLength(4)]
        public string MailState { get; set; }
        
        [JsonProperty("MailZip", NullValueHandling=NullValueHandling.Ignore)]
        [MaxLength(12)]
        public string MailZip { get; set; }
        
        [JsonProperty("MailAddress2", NullValueHandling=NullValueHandling.Ignore)]
        [MaxLength(60)]
        public string MailAddress2 { get; set; }
        
        [JsonProperty("ShipAddress", NullValueHandling=NullValueHandling.Ignore)]
        [MaxLength(60)]
        public string ShipAddress { get; set; }
        
        [JsonProperty("ShipCity", NullValueHandling=NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string ShipCity { get; set; }
        
        [JsonProperty("ShipState", NullValueHandling=NullValueHandling.Ignore)]
        [MaxLength(4)]
        public string ShipState { get; set; }
        
        [JsonProperty("ShipZip", NullValueHandling=NullValueHandling.Ignore)]
        [MaxLength(12)]
        public string ShipZip { get; set; }
        
        [JsonProperty("ShipAddress2", NullValueHandling=NullValueHandling.Ignore)]
        [MaxLength(60)]
        public string ShipAddress2 { get; set; }
        
        [JsonProperty("LiabTemplate", NullValueHandling=NullValueHandling.Ignore)]
        public int? LiabTemplate { get; set; }
        
        /// <summary>
        /// TaxGroup is non-nullable, unlike VendorGroup, so the output always carries a number, and
        /// 0 if it was never set.
        /// </summary>
        [JsonProperty("TaxGroup")]
        public int TaxGroup { get; set; }
        
        [JsonProperty("TaxCode", NullValueHandling=NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string TaxCode { get; set; }
        
        [JsonProperty("InsTemplate", NullValueHandling=NullValueHandling.Ignore)]
        public int? InsTemplate { get; set; }
        
        /// <summary>
        /// DecimalConverter from PriviNia.Core.SchemaTools controls how this rate is read and
        /// written. Keep the attribute on every decimal field so that all of them go through the
        /// same conversion.
        /// </summary>
        [JsonProperty("MarkUpDiscRate")]
        [JsonConverter(typeof(PriviNia.Core.SchemaTools.DecimalConverter))]
        public decimal MarkUpDiscRate { get; set; }
        
        [JsonProperty("PRLocalCode", NullValueHandling=NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string PRLocalCode { get; set; }
        
        [JsonProperty("PRStateCode", NullValueHandling=NullValueHandling.Ignore)]
        [MaxLength(4)]
        public string PRStateCode { get; set; }
        
        [JsonProperty("Certified")]
        [MaxLength(1)]
        public string Certified { get; set; }
        
        [JsonProperty("EEORegion", NullValueHandling=NullValueHandling.Ignore)]
        [MaxLength(8)]
        public string EEORegion { get; set; }
        
        [JsonProperty("SMSACode", NullValueHandling=NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string SMSACode { get; set; }
        
        [JsonProperty("CraftTemplate", NullValueHandling=NullValueHandling.Ignore)]
        public int? CraftTemplate { get; set; }
        
        /// <summary>
        /// Like MarkUpDiscRate, this passes through DecimalConverter. A decimal can never be null,
        /// so it is always written even without an Ignore setting.
        /// </summary>
        [JsonProperty("ProjMinPct")]
        [JsonConverter(typeof(PriviNia.Core.SchemaTools.DecimalConverter))]
        public decimal ProjMinPct { get; set; }
        
        /// <summary>
        /// Notes carries no MaxLength, so validation accepts text of any length. OverProjNotes, by
        /// contrast, is capped at 8000 characters.
        /// </summary>
        [JsonProperty("Notes", NullValueHandling=NullValueHandling.Ignore)]
        public string Notes { get; set; }
        
        [JsonProperty("SLCompGroup", NullValueHandling=NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string SLCompGroup { get; set; }
        
        [JsonProperty("POCompGroup", NullValueHandling=NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string POCompGroup { get; set; }
        
        [JsonProperty("VendorGroup", NullValueHandling=NullValueHandling.Ignore)]
        public int? VendorGroup { get; set; }
        
        [JsonProperty("ArchEngFirm", NullValueHandling=NullValueHandling.Ignore)]
        public int? ArchEngFirm { get; set; }
        
        [JsonProperty("OTSched", NullValueHandling=NullValueHandling.Ignore)]
        public int? OTSched { get; set; }
        
        [JsonProperty("PriceTemplate", NullValueHandling=NullValueHandling.Ignore)]
        public int? PriceTemplate { get; set; }
        
        /// <summary>
        /// A plain int like JobStatus: 0 when the key is absent, and an exception when the key is
        /// present with null.
        /// </summary>
        [JsonProperty("HaulTaxOpt")]
        public int HaulTaxOpt { get; set; }
        
        [JsonProperty("GeoCode", NullValueHandling=NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string GeoCode { get; set; }
        
        [JsonProperty("BaseTaxOn")]
        [MaxLength(1)]
        public string BaseTaxOn { get; set; }
        
        [JsonProperty("UpdatePlugs")]
        [MaxLength(1)]
        public string UpdatePlugs { get; set; }
        
        /// <summary>
        /// Json.NET reads a Guid from its string form. A string that does not parse as a GUID makes
        /// deserialization throw, while null or absence leaves the property null.
        /// </summary>
        [JsonProperty("UniqueAttchID", NullValueHandling=NullValueHandling.Ignore)]
        public Guid? UniqueAttchID { get; set; }
        
        [JsonProperty("ContactCode", NullValueHandling=NullValueHandling.Ignore)]
        public int? ContactCode { get; set; }
        
        [JsonProperty("ClosePurgeFlag", NullValueHandling=NullValueHandling.Ignore)]
        [MaxLength(1)]
        public string ClosePurgeFlag { get; set; }
        
        [JsonProperty("OurFirm", NullValueHandling=NullValueHandling.Ignore)]
        public int? OurFirm { get; set; }
        
        [JsonProperty("AutoAddItemYN")]
        [MaxLength(1)]
        public string AutoAddItemYN { get; set; }
        
        /// <summary>
        /// An 8000-character limit is the largest in the class. A 8001-character note deserializes
        /// without complaint but fails DataAnnotations validation.
        /// </summary>
        [JsonProperty("OverProjNotes", NullValueHandling=NullValueHandling.Ignore)]
        [MaxLength(8000)]
        public string OverProjNotes { get; set; }
        
        [JsonProperty("WghtAvgOT")]
        [MaxLength(1)]
        public string WghtAvgOT { get; set; }
        
        /// <summary>
        /// This is the third and last decimal member. MarkUpDiscRate, ProjMinPct and HrsPerManDay
        /// all carry the same converter attribute.
        /// </summary>
        [JsonProperty("HrsPerManDay")]
        [JsonConverter(typeof(PriviNia.Core.SchemaTools.DecimalConverter))]
        public decimal HrsPerManDay { get; set; }
        
        [JsonProperty("AutoGenSubNo")]
        [MaxLength(1)]
        public string AutoGenSubNo { get; set; }
        
        [JsonProperty("SecurityGroup", NullValueHandling=NullValueHandling.Ignore)]
        public int? SecurityGroup { get; set; }
        
        [JsonProperty("DefaultStdDaysDue", NullValueHandling=NullValueHandling.Ignore)]
        public int? DefaultStdDaysDue { get; set; }
        
        [JsonProperty("DefaultRFIDaysDue", NullValueHandling=NullValueHandling.Ignore)]
        public int? DefaultRFIDaysDue { get; set; }
        
        /// <summary>
        /// This is one of several one-character strings without Ignore. When null, each is written
        /// as an explicit null instead of being dropped.
        /// </summary>
        [JsonProperty("UpdateAPActualsYN")]
        [MaxLength(1)]
        public string UpdateAPActualsYN { get; set; }
        
        [JsonProperty("UpdateMSActualsYN")]
        [MaxLength(1)]
        public string UpdateMSActualsYN { get; set; }
        
        [JsonProperty("AutoGenPCONo")]
        [MaxLength(1)]
        public string AutoGenPCONo { get; set; }
        
        [JsonProperty("AutoGenMTGNo")]
        [MaxLength(1)]
        public string AutoGenMTGNo { get; set; }
        
        [JsonProperty("AutoGenRFINo")]
        [MaxLength(1)]
        public string AutoGenRFINo { get; set; }
        
        [JsonProperty("RateTemplate", NullValueHandling=NullValueHandling.Ignore)]
        public int? RateTemplate { get; set; }
        
        /// <summary>
        /// KeyID is a non-nullable long with no Ignore setting. It is therefore always written, as
        /// 0 when the instance was built without one.
        /// </summary>
        [JsonProperty("KeyID")]
        public long KeyID { get; set; }
        
        [JsonProperty("RevGrpInv", NullValueHandling=NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string RevGrpInv { get; set; }
        
        /// <summary>
        /// The limit of 2 means a three-letter value such as "USA" would fail validation. The same
        /// rule applies to ShipCountry.
        /// </summary>
        [JsonProperty("MailCountry", NullValueHandling=NullValueHandling.Ignore)]
        [MaxLength(2)]
        public string MailCountry { get; set; }
        
        [JsonProperty("ShipCountry", NullValueHandling=NullValueHandling.Ignore)]
        [MaxLength(2)]
        public string ShipCountry { get; set; }
        
        /// <summary>
        /// Json.NET parses ISO 8601 date strings into this nullable DateTime by default. A null or
        /// missing value leaves it null, and a null date is omitted on output.
        /// </summary>
        [JsonProperty("CertDate", NullValueHandling=NullValueHandling.Ignore)]
        public DateTime? CertDate { get; set; }
        
        [JsonProperty("AutoGenRFQNo")]
        [MaxLength(1)]
        public string AutoGenRFQNo { get; set; }
        
        [JsonProperty("ApplyEscalators")]
        [MaxLength(1)]
        public string ApplyEscalators { get; set; }
        
        [JsonProperty("UseTaxYN")]
        [MaxLength(1)]
        public string UseTaxYN { get; set; }
        
        [JsonProperty("TimesheetRevGroup", NullValueHandling=NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string TimesheetRevGroup { get; set; }
        
        /// <summary>
        /// A nullable long, omitted when null, so output never shows 0 for an unset identifier.
        /// </summary>
        [JsonProperty("PotentialProjectID", NullValueHandling=NullValueHandling.Ignore)]
        public long? PotentialProjectID { get; set; }
        
        [JsonProperty("PCVisibleInJC")]
        [MaxLength(1)]
        public string PCVisibleInJC { get; set; }
        
        [JsonProperty("SubmittalReviewDaysResponsibleFirm", NullValueHandling=NullValueHandling.Ignore)]
        public int? SubmittalReviewDaysResponsibleFirm { get; set; }
        
        [JsonProperty("SubmittalReviewDaysApprovingFirm", NullValueHandling=NullValueHandling.Ignore)]
        public int? SubmittalReviewDaysApprovingFirm { get; set; }
        
        [JsonProperty("SubmittalReviewDaysRequestingFirm", NullValueHandling=NullValueHandling.Ignore)]
        public int? SubmittalReviewDaysRequestingFirm { get; set; }
        
        /// <summary>
        /// Unlike the other one-character strings such as AutoGenRFINo, this one carries Ignore. It
        /// therefore disappears from output when null instead of being written as null.
        /// </summary>
        [JsonProperty("SubmittalReviewDaysAutoCalcYN", NullValueHandling=NullValueHandling.Ignore)]
        [MaxLength(1)]
        public string SubmittalReviewDaysAutoCalcYN { get; set; }
        
        [JsonProperty("SubmittalApprovingFirm", NullValueHandling=NullValueHandling.Ignore)]
        public int? SubmittalApprovingFirm { get; set; }
        
        [JsonProperty("SubmittalApprovingFirmContact", NullValueHandling=NullValueHandling.Ignore)]
        public int? SubmittalApprovingFirmContact { get; set; }
        
        /// <summary>
        /// The 200-character limit here is the second largest after OverProjNotes. Only a
        /// DataAnnotations validator enforces it.
        /// </summary>
        [JsonProperty("FourProjectsContainerName", NullValueHandling=NullValueHandling.Ignore)]
        [MaxLength(200)]
        public string FourProjectsContainerName { get; set; }
        
        /// <summary>
        /// This is the second Guid member and is handled like UniqueAttchID: it is parsed from a
        /// GUID string and omitted when null.
        /// </summary>
        [JsonProperty("FourProjectsContainerId", NullValueHandling=NullValueHandling.Ignore)]
        public Guid? FourProjectsContainerId { get; set; }
        
        [JsonProperty("ConstructionType", NullValueHandling=NullValueHandling.Ignore)]
        [MaxLength(1)]
        public string ConstructionType { get; set; }
        
        /// <summary>
        /// This is the last member. Like the other optional codes, it is limited to 10 characters
        /// under validation and is omitted from the output when null.
        /// </summary>
        [JsonProperty("PRLeaveLevel", NullValueHandling=NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string PRLeaveLevel { get; set; }
    }
}
