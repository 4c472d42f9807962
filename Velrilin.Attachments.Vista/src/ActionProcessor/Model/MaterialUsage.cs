/*
 * Represents one batch entry as a flat Json.NET model whose JSON keys are fixed by each
 * JsonProperty attribute, so renaming a C# property does not change the wire format. Co, Mth,
 * BatchId, BatchSeq, Source and TransType carry no null handling of their own. Every property from
 * CostTrans onward is nullable or a string and marked NullValueHandling.Include, so a serialized
 * entry always lists all of those keys, with null where unset. MaxLength limits are
 * DataAnnotations metadata that Json.NET ignores; they take effect only where a validator inspects
 * the object. No member holds logic, so the types chosen are the only rules the model enforces.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;

namespace Velrilin.Attachments.Vista.ActionProcessor.Model
{
    public class MaterialUsage
    {
        /// <summary>
        /// Co, BatchId and BatchSeq are plain ints: a missing key leaves 0, and a JSON null makes
        /// Json.NET throw a JsonSerializationException instead of producing a default.
        /// </summary>
        [JsonProperty("Co")]
        public int Co { get; set; }

        /// <summary>
        /// Mth is a non-nullable DateTime, so an entry without this key deserializes with
        /// DateTime.MinValue rather than failing.
        /// </summary>
        [JsonProperty("Mth")]
        public DateTime Mth { get; set; }

        [JsonProperty("BatchId")]
        public int BatchId { get; set; }

        [JsonProperty("BatchSeq")]
        public int BatchSeq { get; set; }

        /// <summary>
        /// Source and TransType have no property-level null handling. Under serializer settings
        /// that ignore nulls, a null Source is left out of the output, while a null Job below is
        /// still written as "Job": null.
        /// </summary>
        [JsonProperty("Source"), MaxLength(10)]
        public string Source { get; set; }

        /// <summary>
        /// MaxLength(1) is not checked on deserialization: "AB" is stored as is, and only a
        /// DataAnnotations validation pass reports it.
        /// </summary>
        [JsonProperty("TransType"), MaxLength(1)]
        public string TransType { get; set; }

        /// <summary>
        /// As a nullable int, an absent or null key leaves null, and Include writes it back as
        /// null, so a round trip does not turn it into 0.
        /// </summary>
        [JsonProperty("CostTrans", NullValueHandling = NullValueHandling.Include)]
        public int? CostTrans { get; set; }

        [JsonProperty("Job", NullValueHandling = NullValueHandling.Include), MaxLength(10)]
        public string Job { get; set; }

        [JsonProperty("PhaseGroup", NullValueHandling = NullValueHandling.Include)]
        public int? PhaseGroup { get; set; }

        [JsonProperty("Phase", NullValueHandling = NullValueHandling.Include), MaxLength(20)]
        public string Phase { get; set; }

        [JsonProperty("CostType", NullValueHandling = NullValueHandling.Include)]
        public int? CostType { get; set; }

        /// <summary>
        /// ActualDate is nullable unlike Mth, so a missing value stays null instead of falling back
        /// to DateTime.MinValue.
        /// </summary>
        [JsonProperty("ActualDate", NullValueHandling = NullValueHandling.Include)]
        public DateTime? ActualDate { get; set; }

        [JsonProperty("JCTransType", NullValueHandling = NullValueHandling.Include), MaxLength(2)]
        public string JCTransType { get; set; }

        [JsonProperty("Description", NullValueHandling = NullValueHandling.Include), MaxLength(60)]
        public string Description { get; set; }

        [JsonProperty("GLCo", NullValueHandling = NullValueHandling.Include)]
        public int? GLCo { get; set; }

        [JsonProperty("GLTransAcct", NullValueHandling = NullValueHandling.Include), MaxLength(20)]
        public string GLTransAcct { get; set; }

        [JsonProperty("GLOffsetAcct", NullValueHandling = NullValueHandling.Include), MaxLength(20)]
        public string GLOffsetAcct { get; set; }

        [JsonProperty("ReversalStatus", NullValueHandling = NullValueHandling.Include)]
        public int? ReversalStatus { get; set; }

        /// <summary>
        /// OrigMth is typed as string while Mth is a DateTime; code comparing the two has to
        /// convert one side itself.
        /// </summary>
        [JsonProperty("OrigMth", NullValueHandling = NullValueHandling.Include)]
        public string OrigMth { get; set; }

        [JsonProperty("OrigCostTrans", NullValueHandling = NullValueHandling.Include)]
        public int? OrigCostTrans { get; set; }

        /// <summary>
        /// Nothing in the model links UM to PstUM or INStdUM, or Units to PstUnits; each is set and
        /// read independently.
        /// </summary>
        [JsonProperty("UM", NullValueHandling = NullValueHandling.Include), MaxLength(3)]
        public string UM { get; set; }

        /// <summary>
        /// Hours, Units and Cost are decimal? with Json.NET's default decimal handling, unlike the
        /// job phase model's ProjMinPct, which goes through a custom DecimalConverter.
        /// </summary>
        [JsonProperty("Hours", NullValueHandling = NullValueHandling.Include)]
        public decimal? Hours { get; set; }

        [JsonProperty("Units", NullValueHandling = NullValueHandling.Include)]
        public decimal? Units { get; set; }

        [JsonProperty("Cost", NullValueHandling = NullValueHandling.Include)]
        public decimal? Cost { get; set; }

        [JsonProperty("PstUM", NullValueHandling = NullValueHandling.Include), MaxLength(3)]
        public string PstUM { get; set; }

        [JsonProperty("PstUnits", NullValueHandling = NullValueHandling.Include)]
        public decimal? PstUnits { get; set; }

        [JsonProperty("PstUnitCost", NullValueHandling = NullValueHandling.Include)]
        public decimal? PstUnitCost { get; set; }

        /// <summary>
        /// PstECM is limited to one character by MaxLength(1), but the model does not restrict
        /// which character it holds; INStdECM below follows the same rule.
        /// </summary>
        [JsonProperty("PstECM", NullValueHandling = NullValueHandling.Include), MaxLength(1)]
        public string PstECM { get; set; }

        [JsonProperty("AllocCode", NullValueHandling = NullValueHandling.Include)]
        public int? AllocCode { get; set; }

        [JsonProperty("PRCo", NullValueHandling = NullValueHandling.Include)]
        public int? PRCo { get; set; }

        [JsonProperty("Employee", NullValueHandling = NullValueHandling.Include)]
        public int? Employee { get; set; }

        [JsonProperty("Craft", NullValueHandling = NullValueHandling.Include), MaxLength(10)]
        public string Craft { get; set; }

        [JsonProperty("Class", NullValueHandling = NullValueHandling.Include), MaxLength(10)]
        public string Class { get; set; }

        [JsonProperty("Crew", NullValueHandling = NullValueHandling.Include), MaxLength(10)]
        public string Crew { get; set; }

        [JsonProperty("EarnFactor", NullValueHandling = NullValueHandling.Include)]
        public decimal? EarnFactor { get; set; }

        [JsonProperty("EarnType", NullValueHandling = NullValueHandling.Include)]
        public int? EarnType { get; set; }

        [JsonProperty("Shift", NullValueHandling = NullValueHandling.Include)]
        public int? Shift { get; set; }

        [JsonProperty("LiabilityType", NullValueHandling = NullValueHandling.Include)]
        public int? LiabilityType { get; set; }

        [JsonProperty("VendorGroup", NullValueHandling = NullValueHandling.Include)]
        public int? VendorGroup { get; set; }

        [JsonProperty("Vendor", NullValueHandling = NullValueHandling.Include)]
        public int? Vendor { get; set; }

        [JsonProperty("APCo", NullValueHandling = NullValueHandling.Include)]
        public int? APCo { get; set; }

        [JsonProperty("APTrans", NullValueHandling = NullValueHandling.Include)]
        public int? APTrans { get; set; }

        [JsonProperty("APLine", NullValueHandling = NullValueHandling.Include)]
        public int? APLine { get; set; }

        /// <summary>
        /// APRef allows 15 characters and PO and SL allow 30, while most other codes here allow 10.
        /// A 16-character APRef deserializes fine but fails DataAnnotations validation.
        /// </summary>
        [JsonProperty("APRef", NullValueHandling = NullValueHandling.Include), MaxLength(15)]
        public string APRef { get; set; }

        [JsonProperty("PO", NullValueHandling = NullValueHandling.Include), MaxLength(30)]
        public string PO { get; set; }

        [JsonProperty("POItem", NullValueHandling = NullValueHandling.Include)]
        public int? POItem { get; set; }

        [JsonProperty("SL", NullValueHandling = NullValueHandling.Include), MaxLength(30)]
        public string SL { get; set; }

        [JsonProperty("SLItem", NullValueHandling = NullValueHandling.Include)]
        public int? SLItem { get; set; }

        [JsonProperty("MO", NullValueHandling = NullValueHandling.Include), MaxLength(10)]
        public string MO { get; set; }

        [JsonProperty("MOItem", NullValueHandling = NullValueHandling.Include)]
        public int? MOItem { get; set; }

        [JsonProperty("MatlGroup", NullValueHandling = NullValueHandling.Include)]
        public int? MatlGroup { get; set; }

        [JsonProperty("Material", NullValueHandling = NullValueHandling.Include), MaxLength(20)]
        public string Material { get; set; }

        [JsonProperty("INCo", NullValueHandling = NullValueHandling.Include)]
        public int? INCo { get; set; }

        [JsonProperty("Loc", NullValueHandling = NullValueHandling.Include), MaxLength(10)]
        public string Loc { get; set; }

        [JsonProperty("INStdUM", NullValueHandling = NullValueHandling.Include), MaxLength(3)]
        public string INStdUM { get; set; }

        [JsonProperty("INStdUnitCost", NullValueHandling = NullValueHandling.Include)]
        public decimal? INStdUnitCost { get; set; }

        [JsonProperty("INStdECM", NullValueHandling = NullValueHandling.Include), MaxLength(1)]
        public string INStdECM { get; set; }

        [JsonProperty("MSTrans", NullValueHandling = NullValueHandling.Include)]
        public int? MSTrans { get; set; }

        [JsonProperty("MSTicket", NullValueHandling = NullValueHandling.Include), MaxLength(10)]
        public string MSTicket { get; set; }

        [JsonProperty("JBBillStatus", NullValueHandling = NullValueHandling.Include), MaxLength(1)]
        public string JBBillStatus { get; set; }

        /// <summary>
        /// JBBillMonth, like OrigMth, is a string rather than a DateTime, so the month arrives as
        /// text.
        /// </summary>
        [JsonProperty("JBBillMonth", NullValueHandling = NullValueHandling.Include)]
        public string JBBillMonth { get; set; }

        [JsonProperty("JBBillNumber", NullValueHandling = NullValueHandling.Include)]
        public int? JBBillNumber { get; set; }

        [JsonProperty("EMCo", NullValueHandling = NullValueHandling.Include)]
        public int? EMCo { get; set; }

        [JsonProperty("EMEquip", NullValueHandling = NullValueHandling.Include), MaxLength(10)]
        public string EMEquip { get; set; }

        [JsonProperty("EMRevCode", NullValueHandling = NullValueHandling.Include), MaxLength(10)]
        public string EMRevCode { get; set; }

        [JsonProperty("EMGroup", NullValueHandling = NullValueHandling.Include)]
        public int? EMGroup { get; set; }

        /// <summary>
        /// TaxType, TaxBasis and TaxAmt are independent nullable values; nothing here recomputes
        /// TaxAmt from TaxBasis or checks that the two agree.
        /// </summary>
        [JsonProperty("TaxType", NullValueHandling = NullValueHandling.Include)]
        public int? TaxType { get; set; }

        [JsonProperty("TaxGroup", NullValueHandling = NullValueHandling.Include)]
        public int? TaxGroup { get; set; }

        [JsonProperty("TaxCode", NullValueHandling = NullValueHandling.Include), MaxLength(10)]
        public string TaxCode { get; set; }

        [JsonProperty("TaxBasis", NullValueHandling = NullValueHandling.Include)]
        public decimal? TaxBasis { get; set; }

        [JsonProperty("TaxAmt", NullValueHandling = NullValueHandling.Include)]
        public decimal? TaxAmt { get; set; }

        [JsonProperty("TaxPhase", NullValueHandling = NullValueHandling.Include), MaxLength(20)]
        public string TaxPhase { get; set; }

        [JsonProperty("TaxCostType", NullValueHandling = NullValueHandling.Include)]
        public int? TaxCostType { get; set; }

        /// <summary>
        /// ToJCCo and OffsetGLCo are separate nullable company numbers beside Co and GLCo; when
        /// null, the model does not fill them in from those values.
        /// </summary>
        [JsonProperty("ToJCCo", NullValueHandling = NullValueHandling.Include)]
        public int? ToJCCo { get; set; }

        [JsonProperty("TaxGLTransAcct", NullValueHandling = NullValueHandling.Include), MaxLength(20)]
        public string TaxGLTransAcct { get; set; }

        [JsonProperty("OffsetGLCo", NullValueHandling = NullValueHandling.Include)]
        public int? OffsetGLCo { get; set; }

        [JsonProperty("POItemLine", NullValueHandling = NullValueHandling.Include)]
        public int? POItemLine { get; set; }

        /// <summary>
        /// KeyId is int? here, while PostBatchResult exposes a long KeyId. A key above
        /// int.MaxValue, such as 3000000000, cannot be deserialized into this property.
        /// </summary>
        [JsonProperty("KeyID", NullValueHandling = NullValueHandling.Include)]
        public int? KeyId { get; set; }

    }
}
