/*
 * Describes one job record as a flat set of properties that Json.NET reads and writes under the
 * names given in each JsonProperty attribute, with DataAnnotations length limits alongside. The
 * class holds no logic and no shared state, and each property stands alone. Fields marked
 * NullValueHandling.Ignore are left out of written JSON when null. The rest are always written,
 * and a null string among them appears as an explicit JSON null. Decimal amounts pass through the
 * same converter type.
 */
using PriviNia.Core.SchemaTools;
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;

namespace Velrilin.Attachments.Vista.CacheWriter.Models.JC
{
    /// <summary>
    /// No constructor is declared and every property has a public setter, so Json.NET creates the
    /// object with the default constructor and then sets properties one by one. JSON keys with no
    /// matching name are dropped unless serializer settings say otherwise.
    /// </summary>
    public class Job
    {
        /// <summary>
        /// JsonProperty fixes the JSON name, so renaming the C# property leaves the wire format
        /// unchanged. MaxLength(1) limits the value only when something runs DataAnnotations
        /// validation; Json.NET itself accepts a longer string.
        /// </summary>
        [JsonProperty(PropertyName = "ApplyEscalators")]
        [MaxLength(1)]
        public string ApplyEscalators { get; set; }

        /// <summary>
        /// When this is null, the key is left out of written JSON entirely. On reading, a missing
        /// key and an explicit null both leave it null.
        /// </summary>
        [JsonProperty(PropertyName = "ArchEngFirm", NullValueHandling = NullValueHandling.Ignore)]
        public long? ArchEngFirm { get; set; }

        /// <summary>
        /// The JSON name keeps the upper-case YN while the C# name ends in Yn. Matching goes
        /// through the attribute, so the difference in casing has no effect.
        /// </summary>
        [JsonProperty(PropertyName = "AutoAddItemYN")]
        [MaxLength(1)]
        public string AutoAddItemYn { get; set; }

        /// <summary>
        /// The five AutoGen flags share one shape: a one-character string with no
        /// NullValueHandling, so a null is written as an explicit JSON null rather than dropped.
        /// </summary>
        [JsonProperty(PropertyName = "AutoGenMTGNo")]
        [MaxLength(1)]
        public string AutoGenMtgNo { get; set; }

        [JsonProperty(PropertyName = "AutoGenPCONo")]
        [MaxLength(1)]
        public string AutoGenPcoNo { get; set; }

        [JsonProperty(PropertyName = "AutoGenRFINo")]
        [MaxLength(1)]
        public string AutoGenRfiNo { get; set; }

        [JsonProperty(PropertyName = "AutoGenRFQNo")]
        [MaxLength(1)]
        public string AutoGenRfqNo { get; set; }

        [JsonProperty(PropertyName = "AutoGenSubNo")]
        [MaxLength(1)]
        public string AutoGenSubNo { get; set; }

        [JsonProperty(PropertyName = "BaseTaxOn")]
        [MaxLength(1)]
        public string BaseTaxOn { get; set; }

        /// <summary>
        /// A null is omitted on write. An empty string is not null, so it is written as "".
        /// </summary>
        [JsonProperty(PropertyName = "BidNumber", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string BidNumber { get; set; }

        /// <summary>
        /// Omitted when null. No converter is set here, so the serializer's date settings decide
        /// the text form.
        /// </summary>
        [JsonProperty(PropertyName = "CertDate", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? CertDate { get; set; }

        [JsonProperty(PropertyName = "Certified")]
        [MaxLength(1)]
        public string Certified { get; set; }

        /// <summary>
        /// Unlike most one-character flags in this class, this one is optional and disappears from
        /// output when null.
        /// </summary>
        [JsonProperty(PropertyName = "ClosePurgeFlag", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(1)]
        public string ClosePurgeFlag { get; set; }

        [JsonProperty(PropertyName = "ContactCode", NullValueHandling = NullValueHandling.Ignore)]
        public long? ContactCode { get; set; }

        [JsonProperty(PropertyName = "Contract", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string Contract { get; set; }

        [JsonProperty(PropertyName = "CraftTemplate", NullValueHandling = NullValueHandling.Ignore)]
        public long? CraftTemplate { get; set; }

        /// <summary>
        /// Both due-day defaults are nullable, so an absent value stays null instead of becoming 0.
        /// Callers can therefore tell a missing value from zero.
        /// </summary>
        [JsonProperty(PropertyName = "DefaultRFIDaysDue", NullValueHandling = NullValueHandling.Ignore)]
        public long? DefaultRfiDaysDue { get; set; }

        [JsonProperty(PropertyName = "DefaultStdDaysDue", NullValueHandling = NullValueHandling.Ignore)]
        public long? DefaultStdDaysDue { get; set; }

        [JsonProperty(PropertyName = "Description", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(60)]
        public string Description { get; set; }

        [JsonProperty(PropertyName = "EEORegion", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(8)]
        public string EeoRegion { get; set; }

        /// <summary>
        /// When present, Json.NET writes the Guid as a string. When null, the key is omitted.
        /// </summary>
        [JsonProperty(PropertyName = "FourProjectsContainerId", NullValueHandling = NullValueHandling.Ignore)]
        public Guid? FourProjectsContainerId { get; set; }

        [JsonProperty(PropertyName = "FourProjectsContainerName", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(200)]
        public string FourProjectsContainerName { get; set; }

        [JsonProperty(PropertyName = "GeoCode", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string GeoCode { get; set; }

        /// <summary>
        /// Non-nullable and without NullValueHandling, so it is always written. A missing key reads
        /// as 0, and a JSON null for it makes deserialization fail.
        /// </summary>
        [JsonProperty(PropertyName = "HaulTaxOpt")]
        public long HaulTaxOpt { get; set; }

        /// <summary>
        /// The converter type comes from PriviNia.Core.SchemaTools; the JSON form of this decimal
        /// depends on it, so keep it when renaming or retyping the property.
        /// </summary>
        [JsonProperty(PropertyName = "HrsPerManDay")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal HrsPerManDay { get; set; }

        [JsonProperty(PropertyName = "InsTemplate", NullValueHandling = NullValueHandling.Ignore)]
        public long? InsTemplate { get; set; }

        /// <summary>
        /// Always written and 0 when the key is absent. The long type accepts values beyond the int
        /// range that KeyId allows.
        /// </summary>
        [JsonProperty(PropertyName = "JCCo")]
        public long JcCo { get; set; }

        /// <summary>
        /// C# does not allow a member with the same name as its enclosing type, so the property
        /// cannot be called Job. The attribute keeps the JSON name "Job", the same key the phase
        /// and estimate models use.
        /// </summary>
        [JsonProperty(PropertyName = "Job")]
        [MaxLength(10)]
        public string JobJob { get; set; }

        /// <summary>
        /// Fax and phone share the 20-character limit, and both are omitted when null.
        /// </summary>
        [JsonProperty(PropertyName = "JobFax", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string JobFax { get; set; }

        [JsonProperty(PropertyName = "JobPhone", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string JobPhone { get; set; }

        /// <summary>
        /// Always written as a number. A missing key reads as 0.
        /// </summary>
        [JsonProperty(PropertyName = "JobStatus")]
        public long JobStatus { get; set; }

        /// <summary>
        /// The value must fit a 32-bit int; a larger JSON number makes deserialization fail. It is
        /// always written, even when 0.
        /// </summary>
        [JsonProperty(PropertyName = "KeyID")]
        public int KeyId { get; set; }

        [JsonProperty(PropertyName = "LiabTemplate", NullValueHandling = NullValueHandling.Ignore)]
        public long? LiabTemplate { get; set; }

        [JsonProperty(PropertyName = "LockPhases")]
        [MaxLength(1)]
        public string LockPhases { get; set; }

        /// <summary>
        /// The mail block holds 60 characters per address line, 30 for city, 2 for country, 4 for
        /// state and 12 for zip. All of these are optional and omitted when null.
        /// </summary>
        [JsonProperty(PropertyName = "MailAddress", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(60)]
        public string MailAddress { get; set; }

        [JsonProperty(PropertyName = "MailAddress2", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(60)]
        public string MailAddress2 { get; set; }

        [JsonProperty(PropertyName = "MailCity", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string MailCity { get; set; }

        [JsonProperty(PropertyName = "MailCountry", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(2)]
        public string MailCountry { get; set; }

        [JsonProperty(PropertyName = "MailState", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(4)]
        public string MailState { get; set; }

        [JsonProperty(PropertyName = "MailZip", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(12)]
        public string MailZip { get; set; }

        /// <summary>
        /// A non-nullable decimal, so it is always written and reads as 0 when the key is absent.
        /// </summary>
        [JsonProperty(PropertyName = "MarkUpDiscRate")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal MarkUpDiscRate { get; set; }

        /// <summary>
        /// No MaxLength is declared, so notes have no length limit here, unlike OverProjNotes,
        /// which is capped at 8000.
        /// </summary>
        [JsonProperty(PropertyName = "Notes", NullValueHandling = NullValueHandling.Ignore)]
        public string Notes { get; set; }

        [JsonProperty(PropertyName = "OTSched", NullValueHandling = NullValueHandling.Ignore)]
        public long? OtSched { get; set; }

        [JsonProperty(PropertyName = "OurFirm", NullValueHandling = NullValueHandling.Ignore)]
        public long? OurFirm { get; set; }

        /// <summary>
        /// At 8000 this is the largest declared limit in the class. It is checked only under
        /// DataAnnotations validation.
        /// </summary>
        [JsonProperty(PropertyName = "OverProjNotes", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(8000)]
        public string OverProjNotes { get; set; }

        [JsonProperty(PropertyName = "PCVisibleInJC")]
        [MaxLength(1)]
        public string PcVisibleInJc { get; set; }

        /// <summary>
        /// PO and SL comp groups both allow 10 characters and are dropped from output when null.
        /// </summary>
        [JsonProperty(PropertyName = "POCompGroup", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string PoCompGroup { get; set; }

        [JsonProperty(PropertyName = "PotentialProjectID", NullValueHandling = NullValueHandling.Ignore)]
        public long? PotentialProjectId { get; set; }

        [JsonProperty(PropertyName = "PriceTemplate", NullValueHandling = NullValueHandling.Ignore)]
        public long? PriceTemplate { get; set; }

        [JsonProperty(PropertyName = "PRLocalCode", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string PrLocalCode { get; set; }

        [JsonProperty(PropertyName = "ProjectMgr", NullValueHandling = NullValueHandling.Ignore)]
        public long? ProjectMgr { get; set; }

        /// <summary>
        /// Non-nullable here, so it is always written. JobPhase declares the same JSON field as
        /// nullable.
        /// </summary>
        [JsonProperty(PropertyName = "ProjMinPct")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal ProjMinPct { get; set; }

        [JsonProperty(PropertyName = "PRStateCode", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(4)]
        public string PrStateCode { get; set; }

        [JsonProperty(PropertyName = "RateTemplate", NullValueHandling = NullValueHandling.Ignore)]
        public long? RateTemplate { get; set; }

        [JsonProperty(PropertyName = "RevGrpInv", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string RevGrpInv { get; set; }

        [JsonProperty(PropertyName = "SecurityGroup", NullValueHandling = NullValueHandling.Ignore)]
        public long? SecurityGroup { get; set; }

        /// <summary>
        /// The ship block repeats the mail block's limits field for field. Changing a limit in one
        /// block does not change the other.
        /// </summary>
        [JsonProperty(PropertyName = "ShipAddress", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(60)]
        public string ShipAddress { get; set; }

        [JsonProperty(PropertyName = "ShipAddress2", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(60)]
        public string ShipAddress2 { get; set; }

        [JsonProperty(PropertyName = "ShipCity", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string ShipCity { get; set; }

        [JsonProperty(PropertyName = "ShipCountry", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(2)]
        public string ShipCountry { get; set; }

        [JsonProperty(PropertyName = "ShipState", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(4)]
        public string ShipState { get; set; }

        [JsonProperty(PropertyName = "ShipZip", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(12)]
        public string ShipZip { get; set; }

        [JsonProperty(PropertyName = "SLCompGroup", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string SlCompGroup { get; set; }

        [JsonProperty(PropertyName = "SMSACode", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string SmsaCode { get; set; }

        /// <summary>
        /// All submittal fields are optional. The firm, the contact and the three review-day counts
        /// are nullable longs that stay null when absent.
        /// </summary>
        [JsonProperty(PropertyName = "SubmittalApprovingFirm", NullValueHandling = NullValueHandling.Ignore)]
        public long? SubmittalApprovingFirm { get; set; }

        [JsonProperty(PropertyName = "SubmittalApprovingFirmContact", NullValueHandling = NullValueHandling.Ignore)]
        public long? SubmittalApprovingFirmContact { get; set; }

        [JsonProperty(PropertyName = "SubmittalReviewDaysApprovingFirm", NullValueHandling = NullValueHandling.Ignore)]
        public long? SubmittalReviewDaysApprovingFirm { get; set; }

        /// <summary>
        /// The only one-character flag among the submittal fields. Like them, it is omitted when
        /// null.
        /// </summary>
        [JsonProperty(PropertyName = "SubmittalReviewDaysAutoCalcYN", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(1)]
        public string SubmittalReviewDaysAutoCalcYn { get; set; }

        [JsonProperty(PropertyName = "SubmittalReviewDaysRequestingFirm", NullValueHandling = NullValueHandling.Ignore)]
        public long? SubmittalReviewDaysRequestingFirm { get; set; }

        [JsonProperty(PropertyName = "SubmittalReviewDaysResponsibleFirm", NullValueHandling = NullValueHandling.Ignore)]
        public long? SubmittalReviewDaysResponsibleFirm { get; set; }

        [JsonProperty(PropertyName = "TaxCode", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string TaxCode { get; set; }

        /// <summary>
        /// Always written. A missing key reads as 0.
        /// </summary>
        [JsonProperty(PropertyName = "TaxGroup")]
        public long TaxGroup { get; set; }

        [JsonProperty(PropertyName = "TimesheetRevGroup", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string TimesheetRevGroup { get; set; }

        /// <summary>
        /// Omitted when null. JobPhase and OriginalEstimate carry the same UniqueAttchID field.
        /// </summary>
        [JsonProperty(PropertyName = "UniqueAttchID", NullValueHandling = NullValueHandling.Ignore)]
        public Guid? UniqueAttchId { get; set; }

        /// <summary>
        /// The four update and use-tax flags are always written, with an explicit null when unset.
        /// </summary>
        [JsonProperty(PropertyName = "UpdateAPActualsYN")]
        [MaxLength(1)]
        public string UpdateApActualsYn { get; set; }

        [JsonProperty(PropertyName = "UpdateMSActualsYN")]
        [MaxLength(1)]
        public string UpdateMsActualsYn { get; set; }

        [JsonProperty(PropertyName = "UpdatePlugs")]
        [MaxLength(1)]
        public string UpdatePlugs { get; set; }

        [JsonProperty(PropertyName = "UseTaxYN")]
        [MaxLength(1)]
        public string UseTaxYn { get; set; }

        [JsonProperty(PropertyName = "VendorGroup", NullValueHandling = NullValueHandling.Ignore)]
        public long? VendorGroup { get; set; }

        /// <summary>
        /// Written with the exact name from the attribute. On reading, Json.NET also matches JSON
        /// keys that differ only in case.
        /// </summary>
        [JsonProperty(PropertyName = "WghtAvgOT")]
        [MaxLength(1)]
        public string WghtAvgOt { get; set; }
    }
}
