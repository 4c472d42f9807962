/*
 * Describes one accounts-receivable invoice line as a Json.NET-serializable record, with each
 * property pinned to its JSON key by JsonProperty. The money columns are non-nullable decimals
 * routed through DecimalConverter, so they appear in every serialized line and read as 0m when
 * absent. The optional job, inventory, equipment and service-management references are nullable
 * and marked NullValueHandling.Ignore, so an unused group adds no keys to the output. MaxLength
 * limits are enforced only when a DataAnnotations validator runs. InvoiceHeaderKeyId is kept out
 * of JSON entirely and must be set by code after deserialization.
 */
namespace Velrilin.Attachments.Vista.CacheWriter.Models.AR
{
    using System;
    
    using Newtonsoft.Json;
    using Newtonsoft.Json.Converters;
    using PriviNia.Core.SchemaTools;
    using System.ComponentModel.DataAnnotations;

    public class InvoiceLine
    {
        /// <summary>
        /// ARCo, Mth, ARTrans and ARLine are non-nullable, so a payload that lacks them still
        /// deserializes with 0 or DateTime.MinValue instead of failing.
        /// </summary>
        [JsonProperty("ARCo")]
        public int ARCo { get; set; }

        [JsonProperty("Mth")]
        public DateTime Mth { get; set; }

        [JsonProperty("ARTrans")]
        public int ARTrans { get; set; }

        [JsonProperty("ARLine")]
        public int ARLine { get; set; }

        /// <summary>
        /// RecType is nullable and ignored when null, unlike the non-nullable line key fields above
        /// it.
        /// </summary>
        [JsonProperty("RecType", NullValueHandling = NullValueHandling.Ignore)]
        public int? RecType { get; set; }

        /// <summary>
        /// LineType has no Ignore setting, so a null is serialized as an explicit JSON null, and
        /// MaxLength(1) treats that null as valid.
        /// </summary>
        [JsonProperty("LineType")]
        [MaxLength(1)]
        public string LineType { get; set; }

        [JsonProperty("Description", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string Description { get; set; }

        [JsonProperty("GLCo", NullValueHandling = NullValueHandling.Ignore)]
        public int? GLCo { get; set; }

        [JsonProperty("GLAcct", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string GLAcct { get; set; }

        [JsonProperty("TaxGroup", NullValueHandling = NullValueHandling.Ignore)]
        public int? TaxGroup { get; set; }

        [JsonProperty("TaxCode", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string TaxCode { get; set; }

        /// <summary>
        /// Amount and the decimals that follow cannot be null, so they are written on every
        /// serialization through DecimalConverter. A key missing on input leaves the value at 0m.
        /// </summary>
        [JsonProperty("Amount")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal Amount { get; set; }

        [JsonProperty("TaxBasis")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal TaxBasis { get; set; }

        [JsonProperty("TaxAmount")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal TaxAmount { get; set; }

        [JsonProperty("RetgPct")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal RetgPct { get; set; }

        [JsonProperty("Retainage")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal Retainage { get; set; }

        [JsonProperty("DiscOffered")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal DiscOffered { get; set; }

        [JsonProperty("TaxDisc")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal TaxDisc { get; set; }

        [JsonProperty("DiscTaken")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal DiscTaken { get; set; }

        /// <summary>
        /// ApplyMth, ApplyTrans and ApplyLine are required value types that default to
        /// DateTime.MinValue and 0. They differ from the nullable rptApplyMth and rptApplyTrans
        /// further down.
        /// </summary>
        [JsonProperty("ApplyMth")]
        public DateTime ApplyMth { get; set; }

        [JsonProperty("ApplyTrans")]
        public int ApplyTrans { get; set; }

        [JsonProperty("ApplyLine")]
        public int ApplyLine { get; set; }

        [JsonProperty("JCCo", NullValueHandling = NullValueHandling.Ignore)]
        public int? JCCo { get; set; }

        [JsonProperty("Contract", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string Contract { get; set; }

        [JsonProperty("Item", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(16)]
        public string Item { get; set; }

        /// <summary>
        /// ContractUnits combines DecimalConverter with Ignore. When the value is null the property
        /// is skipped before any converter runs, so the converter only ever sees real numbers.
        /// </summary>
        [JsonProperty("ContractUnits", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ContractUnits { get; set; }

        [JsonProperty("Job", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string Job { get; set; }

        [JsonProperty("PhaseGroup", NullValueHandling = NullValueHandling.Ignore)]
        public int? PhaseGroup { get; set; }

        [JsonProperty("Phase", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string Phase { get; set; }

        [JsonProperty("CostType", NullValueHandling = NullValueHandling.Ignore)]
        public int? CostType { get; set; }

        /// <summary>
        /// UM is limited to 3 characters under validation, so a 4-character unit string fails
        /// validation yet still serializes.
        /// </summary>
        [JsonProperty("UM", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(3)]
        public string UM { get; set; }

        [JsonProperty("JobUnits", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? JobUnits { get; set; }

        [JsonProperty("JobHours", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? JobHours { get; set; }

        [JsonProperty("ActDate", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? ActDate { get; set; }

        [JsonProperty("INCo", NullValueHandling = NullValueHandling.Ignore)]
        public int? INCo { get; set; }

        [JsonProperty("Loc", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string Loc { get; set; }

        [JsonProperty("MatlGroup", NullValueHandling = NullValueHandling.Ignore)]
        public int? MatlGroup { get; set; }

        [JsonProperty("Material", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string Material { get; set; }

        [JsonProperty("UnitPrice", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? UnitPrice { get; set; }

        /// <summary>
        /// ECM holds at most one character under validation. Because it is ignored when null, the
        /// key is dropped when no unit-price basis is set.
        /// </summary>
        [JsonProperty("ECM", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(1)]
        public string ECM { get; set; }

        [JsonProperty("MatlUnits", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? MatlUnits { get; set; }

        [JsonProperty("CustJob", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string CustJob { get; set; }

        [JsonProperty("CustPO", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string CustPO { get; set; }

        [JsonProperty("EMCo", NullValueHandling = NullValueHandling.Ignore)]
        public int? EMCo { get; set; }

        [JsonProperty("Equipment", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string Equipment { get; set; }

        [JsonProperty("EMGroup", NullValueHandling = NullValueHandling.Ignore)]
        public int? EMGroup { get; set; }

        [JsonProperty("CostCode", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string CostCode { get; set; }

        [JsonProperty("EMCType", NullValueHandling = NullValueHandling.Ignore)]
        public int? EMCType { get; set; }

        [JsonProperty("Notes", NullValueHandling = NullValueHandling.Ignore)]
        public string Notes { get; set; }

        [JsonProperty("CompType", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string CompType { get; set; }

        [JsonProperty("Component", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string Component { get; set; }

        /// <summary>
        /// PurgeFlag, unlike the optional one-character fields, has no Ignore setting, so a null is
        /// still written as an explicit null.
        /// </summary>
        [JsonProperty("PurgeFlag")]
        [MaxLength(1)]
        public string PurgeFlag { get; set; }

        [JsonProperty("FinanceChg")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal FinanceChg { get; set; }

        /// <summary>
        /// The lower-case C# names match their JSON keys exactly. These nullable fields are omitted
        /// when null, whereas ApplyMth and ApplyTrans above are always present.
        /// </summary>
        [JsonProperty("rptApplyMth", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? rptApplyMth { get; set; }

        [JsonProperty("rptApplyTrans", NullValueHandling = NullValueHandling.Ignore)]
        public int? rptApplyTrans { get; set; }

        /// <summary>
        /// KeyId is a long on the line, so line keys above the Int32 range deserialize without
        /// overflow.
        /// </summary>
        [JsonProperty("KeyID")]
        public long KeyId { get; set; }

        [JsonProperty("RetgTax")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal RetgTax { get; set; }

        // SERVICE MANAGEMENT

        [JsonProperty("SMWorkCompletedID", NullValueHandling = NullValueHandling.Ignore)]
        public long? SMWorkCompletedID { get; set; }

        /// <summary>
        /// Every property in this group is either a nullable number or a string ignored when null.
        /// A line with none of them set therefore serializes with no SM keys at all.
        /// </summary>
        [JsonProperty("SMAgreementBillingScheduleID", NullValueHandling = NullValueHandling.Ignore)]
        public long? SMAgreementBillingScheduleID { get; set; }

        [JsonProperty("SMCo", NullValueHandling = NullValueHandling.Ignore)]
        public int? SMCo { get; set; }

        [JsonProperty("SMWorkOrder", NullValueHandling = NullValueHandling.Ignore)]
        public int? SMWorkOrder { get; set; }

        [JsonProperty("SMWorkOrderScope", NullValueHandling = NullValueHandling.Ignore)]
        public int? SMWorkOrderScope { get; set; }

        [JsonProperty("SMCostType", NullValueHandling = NullValueHandling.Ignore)]
        public int? SMCostType { get; set; }

        [JsonProperty("SMGLCo", NullValueHandling = NullValueHandling.Ignore)]
        public int? SMGLCo { get; set; }

        /// <summary>
        /// The SM cost, WIP and revenue accounts share the 20-character validation limit of GLAcct.
        /// </summary>
        [JsonProperty("SMGLCostAcct", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string SMGLCostAcct { get; set; }

        [JsonProperty("SMGLCostWIPAcct", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string SMGLCostWIPAcct { get; set; }

        [JsonProperty("SMGLRevAcct", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string SMGLRevAcct { get; set; }

        [JsonProperty("SMGLRevWIPAcct", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string SMGLRevWIPAcct { get; set; }

        /// <summary>
        /// SMTrackingWIP and SMScopeCompleted are single-character values that are omitted when
        /// null, unlike PurgeFlag, which is written as an explicit null.
        /// </summary>
        [JsonProperty("SMTrackingWIP", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(1)]
        public string SMTrackingWIP { get; set; }

        [JsonProperty("SMScopeCompleted", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(1)]
        public string SMScopeCompleted { get; set; }

        /// <summary>
        /// JsonIgnore keeps this property out of both serialization and deserialization. After a
        /// line is read from JSON it is 0 until code assigns the header's key.
        /// </summary>
        [JsonIgnore()]
        public int InvoiceHeaderKeyId { get; set; }
    }
}
