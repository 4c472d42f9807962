/*
 * Models one contract record for JSON exchange, mapping each property to its wire key with
 * JsonProperty. Every decimal money or percentage field goes through the imported
 * DecimalConverter, so how those numbers are read and written depends on that converter rather
 * than on Newtonsoft's default. Nullable fields and optional strings marked
 * NullValueHandling.Ignore disappear from the output when null. Required ints, DateTimes, decimals
 * and unmarked strings are always written. MaxLength limits take effect only when a
 * DataAnnotations validator checks the object.
 */
using System;
using Newtonsoft.Json;
using PriviNia.Core.SchemaTools;
using System.ComponentModel.DataAnnotations;

namespace Velrilin.Attachments.Vista.ActionProcessor.Model
{
    public class ContractMaster
    {
        /// <summary>
        /// JcCo and Contract have no null handling: JcCo is written as 0 when unset and Contract as
        /// null. A JSON null for JcCo throws during deserialization.
        /// </summary>
        [JsonProperty("JCCo")]
        public int JcCo { get; set; }
        [JsonProperty("Contract")]
        [MaxLength(10)]
        public string Contract { get; set; }
        [JsonProperty("Description", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(60)]
        public string Description { get; set; }
        [JsonProperty("Department")]
        [MaxLength(10)]
        public string Department { get; set; }
        /// <summary>
        /// ContractStatus, OriginalDays and CurrentDays are plain ints, so each is always present
        /// in the JSON and defaults to 0.
        /// </summary>
        [JsonProperty("ContractStatus")]
        public int ContractStatus { get; set; }
        [JsonProperty("OriginalDays")]
        public int OriginalDays { get; set; }
        [JsonProperty("CurrentDays")]
        public int CurrentDays { get; set; }
        /// <summary>
        /// StartMonth is required and defaults to DateTime.MinValue, while the three close dates
        /// after it are nullable and left out when null.
        /// </summary>
        [JsonProperty("StartMonth")]
        public DateTime StartMonth { get; set; }
        [JsonProperty("MonthClosed", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? MonthClosed { get; set; }
        [JsonProperty("ProjCloseDate", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? ProjCloseDate { get; set; }
        [JsonProperty("ActualCloseDate", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? ActualCloseDate { get; set; }
        /// <summary>
        /// CustGroup and Customer are nullable independently; nothing here requires both or neither
        /// to be set.
        /// </summary>
        [JsonProperty("CustGroup", NullValueHandling = NullValueHandling.Ignore)]
        public int? CustGroup { get; set; }
        [JsonProperty("Customer", NullValueHandling = NullValueHandling.Ignore)]
        public int? Customer { get; set; }
        [JsonProperty("PayTerms", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string PayTerms { get; set; }
        /// <summary>
        /// This is a single-character flag with no null handling, so it is sent as null when unset.
        /// The other MaxLength(1) flags below behave the same way.
        /// </summary>
        [JsonProperty("TaxInterface")]
        [MaxLength(1)]
        public string TaxInterface { get; set; }
        [JsonProperty("TaxGroup", NullValueHandling = NullValueHandling.Ignore)]
        public int? TaxGroup { get; set; }
        [JsonProperty("TaxCode", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string TaxCode { get; set; }
        /// <summary>
        /// Because these amounts and percentages are non-nullable decimals, an unset value is 0 and
        /// is still written through DecimalConverter rather than skipped.
        /// </summary>
        [JsonProperty("RetainagePCT")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal RetainagePct { get; set; }
        [JsonProperty("DefaultBillType")]
        [MaxLength(1)]
        public string DefaultBillType { get; set; }
        [JsonProperty("OrigContractAmt")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal OrigContractAmt { get; set; }
        [JsonProperty("ContractAmt")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal ContractAmt { get; set; }
        [JsonProperty("BilledAmt")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal BilledAmt { get; set; }
        [JsonProperty("ReceivedAmt")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal ReceivedAmt { get; set; }
        [JsonProperty("CurrentRetainAmt")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal CurrentRetainAmt { get; set; }
        /// <summary>
        /// InBatchMth and InUseBatchId are both nullable and omitted when null, so either can
        /// appear without the other.
        /// </summary>
        [JsonProperty("InBatchMth", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? InBatchMth { get; set; }
        [JsonProperty("InUseBatchId", NullValueHandling = NullValueHandling.Ignore)]
        public int? InUseBatchId { get; set; }
        /// <summary>
        /// Notes and BillNotes have no MaxLength, so no length limit is checked for them, whereas
        /// OverProjNotes further down is capped at 8000 characters.
        /// </summary>
        [JsonProperty("Notes", NullValueHandling = NullValueHandling.Ignore)]
        public string Notes { get; set; }
        [JsonProperty("SIRegion", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(6)]
        public string SiRegion { get; set; }
        [JsonProperty("SIMetric", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(1)]
        public string SiMetric { get; set; }
        [JsonProperty("ProcessGroup", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string ProcessGroup { get; set; }
        /// <summary>
        /// Each billing address line is optional and dropped independently when null. BillCountry
        /// near the end follows the same pattern with a 2-character limit.
        /// </summary>
        [JsonProperty("BillAddress", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(60)]
        public string BillAddress { get; set; }
        [JsonProperty("BillAddress2", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(60)]
        public string BillAddress2 { get; set; }
        [JsonProperty("BillCity", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string BillCity { get; set; }
        [JsonProperty("BillState", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(4)]
        public string BillState { get; set; }
        [JsonProperty("BillZip", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(12)]
        public string BillZip { get; set; }
        [JsonProperty("BillNotes", NullValueHandling = NullValueHandling.Ignore)]
        public string BillNotes { get; set; }
        [JsonProperty("BillOnCompletionYN")]
        [MaxLength(1)]
        public string BillOnCompletionYn { get; set; }
        [JsonProperty("CustomerReference", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string CustomerReference { get; set; }
        [JsonProperty("CompleteYN")]
        [MaxLength(1)]
        public string CompleteYn { get; set; }
        [JsonProperty("RoundOpt")]
        [MaxLength(1)]
        public string RoundOpt { get; set; }
        [JsonProperty("ReportRetgItemYN")]
        [MaxLength(1)]
        public string ReportRetgItemYn { get; set; }
        [JsonProperty("ProgressFormat", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string ProgressFormat { get; set; }
        [JsonProperty("TMFormat", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string TmFormat { get; set; }
        [JsonProperty("BillGroup", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(5)]
        public string BillGroup { get; set; }
        /// <summary>
        /// BillDayOfMth is a string limited to 20 characters, not a number, so any text within that
        /// length passes validation.
        /// </summary>
        [JsonProperty("BillDayOfMth", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string BillDayOfMth { get; set; }
        [JsonProperty("ArchitectName", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string ArchitectName { get; set; }
        [JsonProperty("ArchitectProject", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string ArchitectProject { get; set; }
        [JsonProperty("ContractForDesc", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string ContractForDesc { get; set; }
        [JsonProperty("StartDate", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? StartDate { get; set; }
        [JsonProperty("JBTemplate", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string JbTemplate { get; set; }
        /// <summary>
        /// JBFlatBillingAmt is required and goes through DecimalConverter like the other amounts,
        /// so it is sent as 0 when unset.
        /// </summary>
        [JsonProperty("JBFlatBillingAmt")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal JbFlatBillingAmt { get; set; }
        [JsonProperty("JBLimitOpt")]
        [MaxLength(1)]
        public string JbLimitOpt { get; set; }
        /// <summary>
        /// The attachment id is a nullable Guid and is left out when null.
        /// </summary>
        [JsonProperty("UniqueAttchID", NullValueHandling = NullValueHandling.Ignore)]
        public Guid? UniqueAttchId { get; set; }
        [JsonProperty("RecType", NullValueHandling = NullValueHandling.Ignore)]
        public int? RecType { get; set; }
        [JsonProperty("OverProjNotes", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(8000)]
        public string OverProjNotes { get; set; }
        [JsonProperty("ClosePurgeFlag", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(1)]
        public string ClosePurgeFlag { get; set; }
        [JsonProperty("MiscDistCode", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string MiscDistCode { get; set; }
        [JsonProperty("SecurityGroup", NullValueHandling = NullValueHandling.Ignore)]
        public int? SecurityGroup { get; set; }
        [JsonProperty("UpdateJCCI")]
        [MaxLength(1)]
        public string UpdateJcci { get; set; }
        /// <summary>
        /// KeyID is nullable here and omitted when null. In ApTransactionEntry, by contrast, KeyID
        /// is a plain int that is always sent.
        /// </summary>
        [JsonProperty("KeyID", NullValueHandling = NullValueHandling.Ignore)]
        public int? KeyId { get; set; }
        [JsonProperty("BillCountry", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(2)]
        public string BillCountry { get; set; }
        [JsonProperty("PotentialProject", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string PotentialProject { get; set; }
        [JsonProperty("MaxRetgOpt")]
        [MaxLength(1)]
        public string MaxRetgOpt { get; set; }
        /// <summary>
        /// MaxRetgPct and MaxRetgAmt always serialize through DecimalConverter, and this class does
        /// not check them against MaxRetgOpt or against each other.
        /// </summary>
        [JsonProperty("MaxRetgPct")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal MaxRetgPct { get; set; }
        [JsonProperty("MaxRetgAmt")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal MaxRetgAmt { get; set; }
        /// <summary>
        /// The JSON key InclACOinMaxYN differs in letter case from the property name
        /// InclAcOinMaxYn; only the JsonProperty string is written to the wire.
        /// </summary>
        [JsonProperty("InclACOinMaxYN")]
        [MaxLength(1)]
        public string InclAcOinMaxYn { get; set; }
        [JsonProperty("MaxRetgDistStyle")]
        [MaxLength(1)]
        public string MaxRetgDistStyle { get; set; }
    }
}
