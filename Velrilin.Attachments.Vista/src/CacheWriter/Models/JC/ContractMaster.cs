/*
 * A plain data class for one contract record as Json.NET reads and writes it, with no logic of its
 * own. Where a JsonProperty gives a name, that name is the JSON key. Otherwise the key is the C#
 * property name, so renaming such a property changes the JSON format. NullValueHandling.Ignore
 * leaves a key out of the output when its value is null. MaxLength values are DataAnnotations
 * metadata that only a validator reading them acts on; Json.NET ignores them. Every decimal is
 * read and written through DecimalConverter instead of the default decimal handling.
 */
using System;
using System.ComponentModel.DataAnnotations;
using PriviNia.Core.SchemaTools;
using Newtonsoft.Json;

namespace Velrilin.Attachments.Vista.CacheWriter.Models.JC
{
    /// <summary>
    /// There is no constructor and there are no methods. A new instance starts with nulls, zeros
    /// and DateTime.MinValue until code sets the properties or deserialization fills them.
    /// </summary>
    public class ContractMaster
    {
        /// <summary>
        /// The JSON key is JCCo. The property is nullable here, so a missing key leaves it null and
        /// a null value is left out of the output, unlike the non-nullable JcCo on
        /// DepartmentMaster.
        /// </summary>
        [JsonProperty("JCCo", NullValueHandling = NullValueHandling.Ignore)]
        public int? JcCo { get; set; }

        /// <summary>
        /// There is no NullValueHandling, so a null Contract is still written as an explicit JSON
        /// null. The 10-character limit is not checked when the value is set or deserialized.
        /// </summary>
        [JsonProperty, MaxLength(10)]
        public string Contract { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore), MaxLength(60)]
        public string Description { get; set; }

        [JsonProperty, MaxLength(10)]
        public string Department { get; set; }

        /// <summary>
        /// This is a non-nullable int. An absent key leaves it at 0, it is always written even when
        /// 0, and an explicit JSON null fails deserialization.
        /// </summary>
        [JsonProperty]
        public int ContractStatus { get; set; }

        [JsonProperty]
        public int OriginalDays { get; set; }

        [JsonProperty]
        public int CurrentDays { get; set; }

        /// <summary>
        /// An absent key leaves DateTime.MinValue, which is then written back out, whereas the
        /// nullable dates below are dropped when null.
        /// </summary>
        [JsonProperty]
        public DateTime StartMonth { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? MonthClosed { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? ProjCloseDate { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? ActualCloseDate { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? CustGroup { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? Customer { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore), MaxLength(10)]
        public string PayTerms { get; set; }

        /// <summary>
        /// Single-character strings with a bare JsonProperty, such as this one, are written as JSON
        /// null when unset rather than left out.
        /// </summary>
        [JsonProperty, MaxLength(1)]
        public string TaxInterface { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? TaxGroup { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore), MaxLength(10)]
        public string TaxCode { get; set; }

        /// <summary>
        /// The JSON key is RetainagePCT. Like all nine decimals in this class, it goes through
        /// DecimalConverter, so a change to that converter affects every amount and percentage here
        /// at once.
        /// </summary>
        [JsonProperty("RetainagePCT")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal RetainagePct { get; set; }

        [JsonProperty, MaxLength(1)]
        public string DefaultBillType { get; set; }

        [JsonProperty]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal OrigContractAmt { get; set; }

        [JsonProperty]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal ContractAmt { get; set; }

        [JsonProperty]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal BilledAmt { get; set; }

        [JsonProperty]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal ReceivedAmt { get; set; }

        [JsonProperty]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal CurrentRetainAmt { get; set; }

        /// <summary>
        /// InBatchMth and InUseBatchId are both nullable and use Ignore, so a record with neither
        /// set is written with neither key.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? InBatchMth { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? InUseBatchId { get; set; }

        /// <summary>
        /// Unlike most strings here, this one has no MaxLength, so the metadata puts no bound on
        /// its length.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Notes { get; set; }

        [JsonProperty("SIRegion", NullValueHandling = NullValueHandling.Ignore), MaxLength(6)]
        public string SiRegion { get; set; }

        [JsonProperty("SIMetric", NullValueHandling = NullValueHandling.Ignore), MaxLength(1)]
        public string SiMetric { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore), MaxLength(10)]
        public string ProcessGroup { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore), MaxLength(60)]
        public string BillAddress { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore), MaxLength(60)]
        public string BillAddress2 { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore), MaxLength(30)]
        public string BillCity { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore), MaxLength(4)]
        public string BillState { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore), MaxLength(12)]
        public string BillZip { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string BillNotes { get; set; }

        /// <summary>
        /// The explicit key keeps the uppercase YN ending. The property has no Ignore, so null is
        /// written as JSON null.
        /// </summary>
        [JsonProperty("BillOnCompletionYN"), MaxLength(1)]
        public string BillOnCompletionYn { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore), MaxLength(30)]
        public string CustomerReference { get; set; }

        [JsonProperty("CompleteYN"), MaxLength(1)]
        public string CompleteYn { get; set; }

        [JsonProperty, MaxLength(1)]
        public string RoundOpt { get; set; }

        [JsonProperty("ReportRetgItemYN"), MaxLength(1)]
        public string ReportRetgItemYn { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore), MaxLength(30)]
        public string ProgressFormat { get; set; }

        [JsonProperty("TMFormat", NullValueHandling = NullValueHandling.Ignore), MaxLength(30)]
        public string TmFormat { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore), MaxLength(5)]
        public string BillGroup { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore), MaxLength(20)]
        public string BillDayOfMth { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore), MaxLength(30)]
        public string ArchitectName { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore), MaxLength(30)]
        public string ArchitectProject { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore), MaxLength(30)]
        public string ContractForDesc { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? StartDate { get; set; }

        [JsonProperty("JBTemplate", NullValueHandling = NullValueHandling.Ignore), MaxLength(10)]
        public string JbTemplate { get; set; }

        /// <summary>
        /// The JSON key is JBFlatBillingAmt. The property is non-nullable, so its converted value
        /// is written even when it is 0.
        /// </summary>
        [JsonProperty("JBFlatBillingAmt")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal JbFlatBillingAmt { get; set; }

        [JsonProperty("JBLimitOpt"), MaxLength(1)]
        public string JbLimitOpt { get; set; }

        /// <summary>
        /// This is a nullable Guid under the key UniqueAttchID, and it is left out of the output
        /// when null.
        /// </summary>
        [JsonProperty("UniqueAttchID", NullValueHandling = NullValueHandling.Ignore)]
        public Guid? UniqueAttchId { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? RecType { get; set; }

        /// <summary>
        /// At 8000, this is the largest MaxLength in the class.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore), MaxLength(8000)]
        public string OverProjNotes { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore), MaxLength(1)]
        public string ClosePurgeFlag { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore), MaxLength(10)]
        public string MiscDistCode { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? SecurityGroup { get; set; }

        [JsonProperty("UpdateJCCI"), MaxLength(1)]
        public string UpdateJcci { get; set; }

        /// <summary>
        /// KeyId is a long? here, while DepartmentMaster and JcCostType use a non-nullable int, so
        /// the same KeyID key has a different range and null behaviour across these models.
        /// </summary>
        [JsonProperty("KeyID", NullValueHandling = NullValueHandling.Ignore)]
        public long? KeyId { get; set; }

        /// <summary>
        /// The attributes are split across two lines here; this is the same as listing them
        /// together.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(2)]
        public string BillCountry { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string PotentialProject { get; set; }

        /// <summary>
        /// MaxRetgOpt and the two decimals after it have no Ignore, so they are always written,
        /// even when null or zero.
        /// </summary>
        [JsonProperty, MaxLength(1)]
        public string MaxRetgOpt { get; set; }

        [JsonProperty]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal MaxRetgPct { get; set; }

        [JsonProperty]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal MaxRetgAmt { get; set; }

        /// <summary>
        /// The property name InclAcOinMaxYn differs in casing from the key InclACOinMaxYN. Output
        /// always uses the key given in the attribute.
        /// </summary>
        [JsonProperty("InclACOinMaxYN"), MaxLength(1)]
        public string InclAcOinMaxYn { get; set; }

        [JsonProperty, MaxLength(1)]
        public string MaxRetgDistStyle { get; set; }
    }
}
