/*
 * Holds one job record for JSON exchange, with each property mapped to its Json.NET name. Scalars
 * such as JCCo, JobStatus, TaxGroup and HaulTaxOpt are non-nullable and always written. Optional
 * address, contact and reference fields are nullable and left out when null. Three decimals pass
 * through DecimalConverter from PriviNia.Core.SchemaTools instead of Json.NET's built-in decimal
 * handling. MaxLength caps apply only when DataAnnotations validation runs.
 */
namespace Velrilin.Attachments.Vista.ActionProcessor.Model
{
    using System.ComponentModel.DataAnnotations;
    using PriviNia.Core.SchemaTools;
    using Newtonsoft.Json;

    public class JobMaster
    {
        /// <summary>
        /// JCCo keeps the JSON casing as its C# name, unlike JcCo in Invoiceline and eSubLinkedJob.
        /// Code reading the same key from different models must therefore use different property
        /// names.
        /// </summary>
        [JsonProperty("JCCo")]
        public int JCCo { get; set; }

        /// <summary>
        /// Job has no NullValueHandling, so a null Job is written as JSON null. Its MaxLength of 10
        /// matches the Job cap in Invoiceline.
        /// </summary>
        [JsonProperty("Job")]
        [MaxLength(10)]
        public string Job { get; set; }

        [JsonProperty("Description", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(60)]
        public string Description { get; set; }

        [JsonProperty("Contract", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string Contract { get; set; }

        /// <summary>
        /// JobStatus is a plain int, so a missing key reads as 0, and no range is enforced here.
        /// </summary>
        [JsonProperty("JobStatus")]
        public int JobStatus { get; set; }

        [JsonProperty("BidNumber", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string BidNumber { get; set; }

        /// <summary>
        /// LockPhases and the other one-character strings without Ignore handling are always
        /// written, as null when unset.
        /// </summary>
        [JsonProperty("LockPhases")]
        [MaxLength(1)]
        public string LockPhases { get; set; }

        [JsonProperty("ProjectMgr", NullValueHandling = NullValueHandling.Ignore)]
        public int? ProjectMgr { get; set; }

        [JsonProperty("JobPhone", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string JobPhone { get; set; }

        [JsonProperty("JobFax", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string JobFax { get; set; }

        /// <summary>
        /// The mail and ship address fields share the same length caps: 60 for address, 30 for
        /// city, 4 for state, 12 for zip and 2 for country.
        /// </summary>
        [JsonProperty("MailAddress", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(60)]
        public string MailAddress { get; set; }

        [JsonProperty("MailCity", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string MailCity { get; set; }

        [JsonProperty("MailState", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(4)]
        public string MailState { get; set; }

        [JsonProperty("MailZip", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(12)]
        public string MailZip { get; set; }

        [JsonProperty("ShipAddress", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(60)]
        public string ShipAddress { get; set; }

        [JsonProperty("ShipCity", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string ShipCity { get; set; }

        [JsonProperty("ShipState", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(4)]
        public string ShipState { get; set; }

        [JsonProperty("ShipZip", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(12)]
        public string ShipZip { get; set; }

        [JsonProperty("LiabTemplate", NullValueHandling = NullValueHandling.Ignore)]
        public int? LiabTemplate { get; set; }

        [JsonProperty("TaxGroup")]
        public int TaxGroup { get; set; }

        [JsonProperty("TaxCode", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string TaxCode { get; set; }

        /// <summary>
        /// Read and written through DecimalConverter. Because the property is non-nullable, it
        /// still defaults to 0m when the key is absent, since the converter is not invoked for a
        /// missing key.
        /// </summary>
        [JsonProperty("MarkUpDiscRate")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal MarkUpDiscRate { get; set; }

        [JsonProperty("PRStateCode", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(4)]
        public string PrStateCode { get; set; }

        [JsonProperty("Certified")]
        [MaxLength(1)]
        public string Certified { get; set; }

        /// <summary>
        /// Uses the same converter as MarkUpDiscRate. A new decimal meant to behave like these
        /// needs the same attribute; otherwise Json.NET falls back to its own decimal parsing.
        /// </summary>
        [JsonProperty("ProjMinPct")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal ProjMinPct { get; set; }

        [JsonProperty("SLCompGroup", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string SlCompGroup { get; set; }

        [JsonProperty("POCompGroup", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string PoCompGroup { get; set; }

        [JsonProperty("VendorGroup", NullValueHandling = NullValueHandling.Ignore)]
        public int? VendorGroup { get; set; }

        [JsonProperty("ArchEngFirm", NullValueHandling = NullValueHandling.Ignore)]
        public int? ArchEngFirm { get; set; }

        [JsonProperty("HaulTaxOpt")]
        public int HaulTaxOpt { get; set; }

        [JsonProperty("BaseTaxOn")]
        [MaxLength(1)]
        public string BaseTaxOn { get; set; }

        [JsonProperty("UpdatePlugs")]
        [MaxLength(1)]
        public string UpdatePlugs { get; set; }

        [JsonProperty("ContactCode", NullValueHandling = NullValueHandling.Ignore)]
        public int? ContactCode { get; set; }

        [JsonProperty("ClosePurgeFlag", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(1)]
        public string ClosePurgeFlag { get; set; }

        [JsonProperty("OurFirm", NullValueHandling = NullValueHandling.Ignore)]
        public int? OurFirm { get; set; }

        [JsonProperty("AutoAddItemYN")]
        [MaxLength(1)]
        public string AutoAddItemYn { get; set; }

        [JsonProperty("WghtAvgOT")]
        [MaxLength(1)]
        public string WghtAvgOt { get; set; }

        /// <summary>
        /// HrsPerManDay is the third decimal routed through DecimalConverter, and it also reads as
        /// 0m when absent.
        /// </summary>
        [JsonProperty("HrsPerManDay")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal HrsPerManDay { get; set; }

        [JsonProperty("AutoGenSubNo")]
        [MaxLength(1)]
        public string AutoGenSubNo { get; set; }

        /// <summary>
        /// DefaultStdDaysDue and DefaultRfiDaysDue are nullable, so an absent value stays distinct
        /// from an explicit 0 and is omitted on output.
        /// </summary>
        [JsonProperty("DefaultStdDaysDue", NullValueHandling = NullValueHandling.Ignore)]
        public int? DefaultStdDaysDue { get; set; }

        [JsonProperty("DefaultRFIDaysDue", NullValueHandling = NullValueHandling.Ignore)]
        public int? DefaultRfiDaysDue { get; set; }

        [JsonProperty("UpdateAPActualsYN")]
        [MaxLength(1)]
        public string UpdateApActualsYn { get; set; }

        [JsonProperty("UpdateMSActualsYN")]
        [MaxLength(1)]
        public string UpdateMsActualsYn { get; set; }

        [JsonProperty("AutoGenPCONo")]
        [MaxLength(1)]
        public string AutoGenPcoNo { get; set; }

        [JsonProperty("AutoGenMTGNo")]
        [MaxLength(1)]
        public string AutoGenMtgNo { get; set; }

        [JsonProperty("AutoGenRFINo")]
        [MaxLength(1)]
        public string AutoGenRfiNo { get; set; }

        /// <summary>
        /// KeyId is nullable and skipped when null, so a JobMaster without a KeyId serializes with
        /// no KeyID key at all.
        /// </summary>
        [JsonProperty("KeyID", NullValueHandling = NullValueHandling.Ignore)]
        public int? KeyId { get; set; }

        [JsonProperty("RevGrpInv", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string RevGrpInv { get; set; }

        [JsonProperty("MailCountry", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(2)]
        public string MailCountry { get; set; }

        [JsonProperty("ShipCountry", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(2)]
        public string ShipCountry { get; set; }

        [JsonProperty("AutoGenRFQNo")]
        [MaxLength(1)]
        public string AutoGenRfqNo { get; set; }

        [JsonProperty("ApplyEscalators")]
        [MaxLength(1)]
        public string ApplyEscalators { get; set; }

        [JsonProperty("UseTaxYN")]
        [MaxLength(1)]
        public string UseTaxYn { get; set; }

        [JsonProperty("TimesheetRevGroup", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string TimesheetRevGroup { get; set; }

        [JsonProperty("PCVisibleInJC")]
        [MaxLength(1)]
        public string PcVisibleInJc { get; set; }

        /// <summary>
        /// SubmittalReviewDaysAutoCalcYn is the only YN flag in this class that is omitted when
        /// null; the others always appear, as null if unset.
        /// </summary>
        [JsonProperty("SubmittalReviewDaysAutoCalcYN", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(1)]
        public string SubmittalReviewDaysAutoCalcYn { get; set; }
    }
}
