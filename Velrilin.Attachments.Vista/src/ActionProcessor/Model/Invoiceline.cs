/*
 * Describes one invoice line as a flat JSON record whose Json.NET names differ from the C# names
 * mostly by casing, for example APLine to ApLine and JCCType to JccType. Amounts, counts and YN
 * flags are non-nullable or lack NullValueHandling, so they are serialized even when zero or null.
 * Optional reference fields such as PO, Job, Equip, Loc, TaxCode and SMWorkOrder are nullable and
 * dropped from output when unset. String caps come from MaxLength and are checked only by
 * DataAnnotations validation.
 */
namespace Velrilin.Attachments.Vista.ActionProcessor.Model
{
    using System.ComponentModel.DataAnnotations;
    using Newtonsoft.Json;

    public class Invoiceline
    {
        /// <summary>
        /// ApLine, LineType, GlCo and PayType are plain ints, so a missing key deserializes to 0
        /// and serializing always writes them.
        /// </summary>
        [JsonProperty("APLine")]
        public int ApLine { get; set; }

        /// <summary>
        /// BatchTransType has no NullValueHandling, so a null value is written as an explicit JSON
        /// null rather than omitted. The same holds for GlAcct and for every property ending in Yn.
        /// </summary>
        [JsonProperty("BatchTransType")]
        [MaxLength(1)]
        public string BatchTransType { get; set; }

        [JsonProperty("LineType")]
        public int LineType { get; set; }

        /// <summary>
        /// Po, PoItem and PoItemLine are independent nullables: any of them can be present without
        /// the others, and each is omitted on its own when null.
        /// </summary>
        [JsonProperty("PO", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string Po { get; set; }

        [JsonProperty("POItem", NullValueHandling = NullValueHandling.Ignore)]
        public int? PoItem { get; set; }

        [JsonProperty("ItemType", NullValueHandling = NullValueHandling.Ignore)]
        public int? ItemType { get; set; }

        [JsonProperty("SL", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string Sl { get; set; }

        [JsonProperty("SLItem", NullValueHandling = NullValueHandling.Ignore)]
        public int? SlItem { get; set; }

        /// <summary>
        /// JcCo through JccType form one group of optional fields. None of them is required by the
        /// model, so any subset can appear in a payload.
        /// </summary>
        [JsonProperty("JCCo", NullValueHandling = NullValueHandling.Ignore)]
        public int? JcCo { get; set; }

        [JsonProperty("Job", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string Job { get; set; }

        [JsonProperty("PhaseGroup", NullValueHandling = NullValueHandling.Ignore)]
        public int? PhaseGroup { get; set; }

        [JsonProperty("Phase", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string Phase { get; set; }

        [JsonProperty("JCCType", NullValueHandling = NullValueHandling.Ignore)]
        public int? JccType { get; set; }

        [JsonProperty("EMCo", NullValueHandling = NullValueHandling.Ignore)]
        public int? EmCo { get; set; }

        [JsonProperty("WO", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string Wo { get; set; }

        [JsonProperty("WOItem", NullValueHandling = NullValueHandling.Ignore)]
        public int? WoItem { get; set; }

        [JsonProperty("Equip", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string Equip { get; set; }

        [JsonProperty("EMGroup", NullValueHandling = NullValueHandling.Ignore)]
        public int? EmGroup { get; set; }

        [JsonProperty("CostCode", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string CostCode { get; set; }

        [JsonProperty("EMCType", NullValueHandling = NullValueHandling.Ignore)]
        public int? EmcType { get; set; }

        [JsonProperty("CompType", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string CompType { get; set; }

        [JsonProperty("Component", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string Component { get; set; }

        /// <summary>
        /// InCo, Loc, MatlGroup and Material follow the same pattern: each is nullable or a string
        /// with Ignore handling, so an unset value leaves no key in the JSON.
        /// </summary>
        [JsonProperty("INCo", NullValueHandling = NullValueHandling.Ignore)]
        public int? InCo { get; set; }

        [JsonProperty("Loc", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string Loc { get; set; }

        [JsonProperty("MatlGroup", NullValueHandling = NullValueHandling.Ignore)]
        public int? MatlGroup { get; set; }

        [JsonProperty("Material", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string Material { get; set; }

        /// <summary>
        /// GlCo and GlAcct carry no Ignore handling, so both keys appear in every serialized line;
        /// GlAcct is written as null if it was never set.
        /// </summary>
        [JsonProperty("GLCo")]
        public int GlCo { get; set; }

        [JsonProperty("GLAcct")]
        [MaxLength(20)]
        public string GlAcct { get; set; }

        [JsonProperty("Description", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string Description { get; set; }

        [JsonProperty("UM", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(3)]
        public string Um { get; set; }

        /// <summary>
        /// Units and UnitCost are non-nullable decimals, and nothing in the class ties GrossAmt to
        /// their product. For example, Units 3 and UnitCost 2.50 with GrossAmt left unset still
        /// serializes GrossAmt as 0.
        /// </summary>
        [JsonProperty("Units")]
        public decimal Units { get; set; }

        [JsonProperty("UnitCost")]
        public decimal UnitCost { get; set; }

        /// <summary>
        /// Ecm is capped at one character and, unlike the YN flags, is omitted when null; Becm
        /// behaves the same way.
        /// </summary>
        [JsonProperty("ECM", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(1)]
        public string Ecm { get; set; }

        [JsonProperty("VendorGroup", NullValueHandling = NullValueHandling.Ignore)]
        public int? VendorGroup { get; set; }

        [JsonProperty("Supplier", NullValueHandling = NullValueHandling.Ignore)]
        public int? Supplier { get; set; }

        [JsonProperty("PayType")]
        public int PayType { get; set; }

        /// <summary>
        /// GrossAmt, MiscAmt, TaxBasis, TaxAmt, Retainage, Discount, BurUnitCost and SmChange are
        /// non-nullable. An absent key therefore reads as 0m, and an unset value still writes 0.
        /// </summary>
        [JsonProperty("GrossAmt")]
        public decimal GrossAmt { get; set; }

        [JsonProperty("MiscAmt")]
        public decimal MiscAmt { get; set; }

        [JsonProperty("MiscYN")]
        [MaxLength(1)]
        public string MiscYn { get; set; }

        [JsonProperty("TaxGroup", NullValueHandling = NullValueHandling.Ignore)]
        public int? TaxGroup { get; set; }

        [JsonProperty("TaxCode", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string TaxCode { get; set; }

        [JsonProperty("TaxType", NullValueHandling = NullValueHandling.Ignore)]
        public int? TaxType { get; set; }

        [JsonProperty("TaxBasis")]
        public decimal TaxBasis { get; set; }

        [JsonProperty("TaxAmt")]
        public decimal TaxAmt { get; set; }

        [JsonProperty("Retainage")]
        public decimal Retainage { get; set; }

        [JsonProperty("Discount")]
        public decimal Discount { get; set; }

        [JsonProperty("BurUnitCost")]
        public decimal BurUnitCost { get; set; }

        [JsonProperty("BECM", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(1)]
        public string Becm { get; set; }

        [JsonProperty("SMChange")]
        public decimal SmChange { get; set; }

        [JsonProperty("PaidYN")]
        [MaxLength(1)]
        public string PaidYn { get; set; }

        /// <summary>
        /// Notes has no MaxLength, so DataAnnotations validation places no cap on it, unlike
        /// Description, which stops at 30 characters.
        /// </summary>
        [JsonProperty("Notes", NullValueHandling = NullValueHandling.Ignore)]
        public string Notes { get; set; }

        [JsonProperty("POPayTypeYN")]
        [MaxLength(1)]
        public string PoPayTypeYn { get; set; }

        [JsonProperty("PayCategory", NullValueHandling = NullValueHandling.Ignore)]
        public int? PayCategory { get; set; }

        /// <summary>
        /// SlDetailKeyId, SlKeyId and AptlKeyId are nullable ints that drop out of the JSON
        /// entirely when unset, rather than being sent as 0.
        /// </summary>
        [JsonProperty("SLDetailKeyID", NullValueHandling = NullValueHandling.Ignore)]
        public int? SlDetailKeyId { get; set; }

        [JsonProperty("ReceiverNumber", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string ReceiverNumber { get; set; }

        [JsonProperty("SLKeyID", NullValueHandling = NullValueHandling.Ignore)]
        public int? SlKeyId { get; set; }

        [JsonProperty("SMCo", NullValueHandling = NullValueHandling.Ignore)]
        public int? SmCo { get; set; }

        [JsonProperty("SMWorkOrder", NullValueHandling = NullValueHandling.Ignore)]
        public int? SmWorkOrder { get; set; }

        [JsonProperty("Scope", NullValueHandling = NullValueHandling.Ignore)]
        public int? Scope { get; set; }

        [JsonProperty("SMStandardItem", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string SmStandardItem { get; set; }

        [JsonProperty("APTLKeyID", NullValueHandling = NullValueHandling.Ignore)]
        public int? AptlKeyId { get; set; }

        [JsonProperty("POItemLine", NullValueHandling = NullValueHandling.Ignore)]
        public int? PoItemLine { get; set; }

        [JsonProperty("SMCostType", NullValueHandling = NullValueHandling.Ignore)]
        public int? SmCostType { get; set; }

        [JsonProperty("SubjToOnCostYN")]
        [MaxLength(1)]
        public string SubjToOnCostYn { get; set; }

        [JsonProperty("ATOCategory", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(4)]
        public string AtoCategory { get; set; }

        [JsonProperty("SMJCCostType", NullValueHandling = NullValueHandling.Ignore)]
        public int? SmjcCostType { get; set; }

        [JsonProperty("SMPhaseGroup", NullValueHandling = NullValueHandling.Ignore)]
        public int? SmPhaseGroup { get; set; }

        [JsonProperty("SMPhase", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string SmPhase { get; set; }

        /// <summary>
        /// SmTaxLiability is the only nullable decimal in this class, so it alone among the amounts
        /// can be left out of the payload.
        /// </summary>
        [JsonProperty("SMTaxLiability", NullValueHandling = NullValueHandling.Ignore)]
        public decimal? SmTaxLiability { get; set; }
    }
}
