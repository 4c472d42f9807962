/*
 * Describes one accounts-payable transaction entry line in the shape used for cached and exchanged
 * JSON, with Newtonsoft attributes fixing each wire name. Nullable members marked
 * NullValueHandling.Ignore are left out of the output when null, while non-nullable members are
 * always written, using their defaults when unset. Amounts pass through a shared DecimalConverter.
 * MaxLength attributes only take effect where DataAnnotations validation is run. The key id at the
 * end is kept out of the JSON entirely.
 */
using PriviNia.Core;
using PriviNia.Core.SchemaTools;
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;
using System.Dynamic;

namespace Velrilin.Attachments.Vista.CacheWriter.Models.AP
{
    /// <summary>
    /// Plain property bag with no behaviour of its own, so every rule about shape and limits lives
    /// in the attributes; renaming a C# property is harmless, but changing a JsonProperty string
    /// changes the data contract.
    /// </summary>
    public class TransactionEntryInvoiceLine
    {
        // primary key fields
        [JsonProperty("Co")]
        public int Co { get; set; }

        /// <summary>
        /// Co, Mth, BatchId, BatchSeq and ApLine are all non-nullable, so a JSON record missing one
        /// still deserializes, with 0 or DateTime.MinValue in place of the value, and a key built
        /// from them can then collide.
        /// </summary>
        [JsonProperty("Mth")]
        public DateTime Mth { get; set; }

        [JsonProperty("BatchId")]
        public int BatchId { get; set; }

        [JsonProperty("BatchSeq")]
        public int BatchSeq { get; set; }

        /// <summary>
        /// The wire name keeps the upper-case "APLine" spelling while the property is ApLine; match
        /// the JSON string, not the C# name, when mapping data.
        /// </summary>
        [JsonProperty("APLine")]
        public int ApLine { get; set; }



        /// <summary>
        /// MaxLength(1) limits this to a single character, and it is written even when null because
        /// it has no NullValueHandling setting.
        /// </summary>
        [JsonProperty("BatchTransType"), MaxLength(1)]
        public string BatchTransType { get; set; }

        /// <summary>
        /// Non-nullable and always written, so an unset line type goes out as 0.
        /// </summary>
        [JsonProperty("LineType")]
        public int LineType { get; set; }

        /// <summary>
        /// When null, the PO key is dropped from the output rather than written as null, and
        /// readers see it as absent. The other optional fields below follow the same pattern.
        /// </summary>
        [JsonProperty("PO", NullValueHandling = NullValueHandling.Ignore), MaxLength(30)]
        public string Po { get; set; }

        [JsonProperty("POItem", NullValueHandling = NullValueHandling.Ignore)]
        public int? PoItem { get; set; }

        [JsonProperty("ItemType", NullValueHandling = NullValueHandling.Ignore)]
        public int? ItemType { get; set; }

        [JsonProperty("SL", NullValueHandling = NullValueHandling.Ignore), MaxLength(30)]
        public string Sl { get; set; }

        [JsonProperty("SLItem", NullValueHandling = NullValueHandling.Ignore)]
        public int? SlItem { get; set; }

        [JsonProperty("JCCo", NullValueHandling = NullValueHandling.Ignore)]
        public int? JcCo { get; set; }

        [JsonProperty("Job", NullValueHandling = NullValueHandling.Ignore), MaxLength(10)]
        public string Job { get; set; }

        [JsonProperty("PhaseGroup", NullValueHandling = NullValueHandling.Ignore)]
        public int? PhaseGroup { get; set; }

        [JsonProperty("Phase", NullValueHandling = NullValueHandling.Ignore), MaxLength(20)]
        public string Phase { get; set; }

        [JsonProperty("JCCType", NullValueHandling = NullValueHandling.Ignore)]
        public int? JccType { get; set; }

        [JsonProperty("EMCo", NullValueHandling = NullValueHandling.Ignore)]
        public int? EmCo { get; set; }

        [JsonProperty("WO", NullValueHandling = NullValueHandling.Ignore), MaxLength(10)]
        public string Wo { get; set; }

        [JsonProperty("WOItem", NullValueHandling = NullValueHandling.Ignore)]
        public int? WoItem { get; set; }

        [JsonProperty("Equip", NullValueHandling = NullValueHandling.Ignore), MaxLength(10)]
        public string Equip { get; set; }

        [JsonProperty("EMGroup", NullValueHandling = NullValueHandling.Ignore)]
        public int? EmGroup { get; set; }

        [JsonProperty("CostCode", NullValueHandling = NullValueHandling.Ignore), MaxLength(10)]
        public string CostCode { get; set; }

        [JsonProperty("EMCType", NullValueHandling = NullValueHandling.Ignore)]
        public int? EmcType { get; set; }

        [JsonProperty("CompType", NullValueHandling = NullValueHandling.Ignore), MaxLength(10)]
        public string CompType { get; set; }

        [JsonProperty("Component", NullValueHandling = NullValueHandling.Ignore), MaxLength(10)]
        public string Component { get; set; }

        [JsonProperty("INCo", NullValueHandling = NullValueHandling.Ignore)]
        public int? InCo { get; set; }

        [JsonProperty("Loc", NullValueHandling = NullValueHandling.Ignore), MaxLength(10)]
        public string Loc { get; set; }

        [JsonProperty("MatlGroup", NullValueHandling = NullValueHandling.Ignore)]
        public int? MatlGroup { get; set; }

        [JsonProperty("Material", NullValueHandling = NullValueHandling.Ignore), MaxLength(20)]
        public string Material { get; set; }

        /// <summary>
        /// GlCo and GlAcct carry no NullValueHandling, so both are always written, GlCo as 0 and
        /// GlAcct as null when unset.
        /// </summary>
        [JsonProperty("GLCo")]
        public int GlCo { get; set; }

        [JsonProperty("GLAcct"), MaxLength(20)]
        public string GlAcct { get; set; }

        [JsonProperty("Description", NullValueHandling = NullValueHandling.Ignore), MaxLength(30)]
        public string Description { get; set; }

        [JsonProperty("UM", NullValueHandling = NullValueHandling.Ignore), MaxLength(3)]
        public string Um { get; set; }

        /// <summary>
        /// Every decimal amount goes through DecimalConverter from PriviNia.Core. Changing that
        /// converter changes how all of these amounts appear in cached and exchanged data.
        /// </summary>
        [JsonProperty("Units"), JsonConverter(typeof(DecimalConverter))]
        public decimal Units { get; set; }

        /// <summary>
        /// Written on every line even when zero, like Units and the other non-nullable amounts.
        /// </summary>
        [JsonProperty("UnitCost"), JsonConverter(typeof(DecimalConverter))]
        public decimal UnitCost { get; set; }

        [JsonProperty("ECM", NullValueHandling = NullValueHandling.Ignore), MaxLength(1)]
        public string Ecm { get; set; }

        [JsonProperty("VendorGroup", NullValueHandling = NullValueHandling.Ignore)]
        public int? VendorGroup { get; set; }

        [JsonProperty("Supplier", NullValueHandling = NullValueHandling.Ignore)]
        public int? Supplier { get; set; }

        /// <summary>
        /// Non-nullable, so the pay type is always present in the output, as 0 if never set.
        /// </summary>
        [JsonProperty("PayType")]
        public int PayType { get; set; }

        [JsonProperty("GrossAmt"), JsonConverter(typeof(DecimalConverter))]
        public decimal GrossAmt { get; set; }

        [JsonProperty("MiscAmt"), JsonConverter(typeof(DecimalConverter))]
        public decimal MiscAmt { get; set; }

        /// <summary>
        /// A one-character string flag rather than a bool, and it is serialized even when null.
        /// </summary>
        [JsonProperty("MiscYN"), MaxLength(1)]
        public string MiscYn { get; set; }

        [JsonProperty("TaxGroup", NullValueHandling = NullValueHandling.Ignore)]
        public int? TaxGroup { get; set; }

        [JsonProperty("TaxCode", NullValueHandling = NullValueHandling.Ignore), MaxLength(10)]
        public string TaxCode { get; set; }

        [JsonProperty("TaxType", NullValueHandling = NullValueHandling.Ignore)]
        public int? TaxType { get; set; }

        /// <summary>
        /// TaxBasis and TaxAmt are always written, even on lines with no TaxCode, because they are
        /// non-nullable decimals.
        /// </summary>
        [JsonProperty("TaxBasis"), JsonConverter(typeof(DecimalConverter))]
        public decimal TaxBasis { get; set; }

        [JsonProperty("TaxAmt"), JsonConverter(typeof(DecimalConverter))]
        public decimal TaxAmt { get; set; }

        [JsonProperty("Retainage"), JsonConverter(typeof(DecimalConverter))]
        public decimal Retainage { get; set; }

        [JsonProperty("Discount"), JsonConverter(typeof(DecimalConverter))]
        public decimal Discount { get; set; }

        [JsonProperty("BurUnitCost"), JsonConverter(typeof(DecimalConverter))]
        public decimal BurUnitCost { get; set; }

        [JsonProperty("BECM", NullValueHandling = NullValueHandling.Ignore), MaxLength(1)]
        public string Becm { get; set; }

        [JsonProperty("SMChange"), JsonConverter(typeof(DecimalConverter))]
        public decimal SmChange { get; set; }

        /// <summary>
        /// PaidYn, PoPayTypeYn and SubjToOnCostYn are single-character flags that are always
        /// emitted, even when null.
        /// </summary>
        [JsonProperty("PaidYN"), MaxLength(1)]
        public string PaidYn { get; set; }

        /// <summary>
        /// Notes has no MaxLength, unlike the other strings here, so validation places no limit on
        /// its length.
        /// </summary>
        [JsonProperty("Notes", NullValueHandling = NullValueHandling.Ignore)]
        public string Notes { get; set; }

        [JsonProperty("POPayTypeYN"), MaxLength(1)]
        public string PoPayTypeYn { get; set; }

        [JsonProperty("PayCategory", NullValueHandling = NullValueHandling.Ignore)]
        public int? PayCategory { get; set; }

        /// <summary>
        /// SlDetailKeyId, SlKeyId and AptlKeyId are longs rather than ints, so values beyond the
        /// Int32 range survive a round trip.
        /// </summary>
        [JsonProperty("SLDetailKeyID", NullValueHandling = NullValueHandling.Ignore)]
        public long? SlDetailKeyId { get; set; }

        /// <summary>
        /// The wire name includes the "#" character; a serializer or consumer that normalizes names
        /// would miss this key.
        /// </summary>
        [JsonProperty("Receiver#", NullValueHandling = NullValueHandling.Ignore), MaxLength(20)]
        public string Receiver { get; set; }

        [JsonProperty("SLKeyID", NullValueHandling = NullValueHandling.Ignore)]
        public long? SlKeyId { get; set; }

        [JsonProperty("SMCo", NullValueHandling = NullValueHandling.Ignore)]
        public int? SmCo { get; set; }

        [JsonProperty("SMWorkOrder", NullValueHandling = NullValueHandling.Ignore)]
        public int? SmWorkOrder { get; set; }

        [JsonProperty("Scope", NullValueHandling = NullValueHandling.Ignore)]
        public int? Scope { get; set; }

        [JsonProperty("SMStandardItem", NullValueHandling = NullValueHandling.Ignore), MaxLength(20)]
        public string SmStandardItem { get; set; }

        [JsonProperty("APTLKeyID", NullValueHandling = NullValueHandling.Ignore)]
        public long? AptlKeyId { get; set; }

        [JsonProperty("POItemLine", NullValueHandling = NullValueHandling.Ignore)]
        public int? PoItemLine { get; set; }

        [JsonProperty("SMCostType", NullValueHandling = NullValueHandling.Ignore)]
        public int? SmCostType { get; set; }

        [JsonProperty("SMJCCostType", NullValueHandling = NullValueHandling.Ignore)]
        public int? SmjcCostType { get; set; }

        [JsonProperty("SMPhaseGroup", NullValueHandling = NullValueHandling.Ignore)]
        public int? SmPhaseGroup { get; set; }

        [JsonProperty("SubjToOnCostYN"), MaxLength(1)]
        public string SubjToOnCostYn { get; set; }

        /// <summary>
        /// The "oc" group uses lower-case leading letters in its wire names, unlike most keys in
        /// this class, and those names must stay exactly as written.
        /// </summary>
        [JsonProperty("ocApplyMth", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? OcApplyMth { get; set; }

        [JsonProperty("ocApplyTrans", NullValueHandling = NullValueHandling.Ignore)]
        public int? OcApplyTrans { get; set; }

        [JsonProperty("ocApplyLine", NullValueHandling = NullValueHandling.Ignore)]
        public int? OcApplyLine { get; set; }

        [JsonProperty("ATOCategory", NullValueHandling = NullValueHandling.Ignore), MaxLength(4)]
        public string AtoCategory { get; set; }

        [JsonProperty("ocSchemeID", NullValueHandling = NullValueHandling.Ignore), MaxLength(20)]
        public string OcSchemeId { get; set; }

        [JsonProperty("ocMembershipNbr", NullValueHandling = NullValueHandling.Ignore), MaxLength(60)]
        public string OcMembershipNbr { get; set; }

        [JsonProperty("SMPhase", NullValueHandling = NullValueHandling.Ignore), MaxLength(20)]
        public string SmPhase { get; set; }

        /// <summary>
        /// Unlike the other amounts, this decimal is nullable and uses NullValueHandling.Ignore, so
        /// a null liability is omitted from the output instead of being written as zero.
        /// </summary>
        [JsonProperty("SMTaxLiability", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? SmTaxLiability { get; set; }

        #region joined fields
        /// <summary>
        /// JsonIgnore keeps this id out of serialized output and out of deserialization, so it is
        /// only set in code after the record is loaded.
        /// </summary>
        [JsonIgnore()]
        public int TransactionEntryKeyId { get; set; }
        #endregion
    }
}
