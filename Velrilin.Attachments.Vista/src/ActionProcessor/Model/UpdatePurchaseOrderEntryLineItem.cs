/*
 * Describes one purchase-order line as a JSON payload for Newtonsoft.Json. Each property is tied
 * to a fixed wire key by JsonProperty, so C# names can be renamed freely, but changing a key
 * string changes the payload. The five non-nullable members are always written. Every nullable or
 * string member carries NullValueHandling.Ignore and is left out of the JSON when null, which lets
 * a caller send only the fields it sets. Decimal amounts and rates go through DecimalConverter,
 * and MaxLength limits apply only where DataAnnotations validation is run, not during
 * serialization.
 */
using System;
using System.ComponentModel.DataAnnotations;
using PriviNia.Core.SchemaTools;
using Newtonsoft.Json;

namespace Velrilin.Attachments.Vista.ActionProcessor.Model
{
    /// <summary>
    /// Has no constructor or logic, so an instance is only a set of settable properties, and any
    /// property left unassigned keeps its C# default.
    /// </summary>
    public class UpdatePurchaseOrderEntryLineItem
    {
        /// <summary>
        /// Co, BatchId, BatchSeq and POItem are plain ints without NullValueHandling, so an unset
        /// value is still written as 0 rather than omitted. On reading, a JSON null for any of them
        /// makes Newtonsoft throw instead of leaving the default.
        /// </summary>
        [JsonProperty("Co")]
        public int Co { get; set; }

        /// <summary>
        /// Because this DateTime is non-nullable, it is written as DateTime.MinValue
        /// (0001-01-01T00:00:00) if it is never assigned, instead of being dropped like ReqDate.
        /// </summary>
        [JsonProperty("Mth")]
        public DateTime Mth { get; set; }

        [JsonProperty("BatchId")]
        public int BatchId { get; set; }

        [JsonProperty("BatchSeq")]
        public int BatchSeq { get; set; }

        /// <summary>
        /// The C# name PoItem differs in casing from its key "POItem", and only the JsonProperty
        /// string appears in the payload.
        /// </summary>
        [JsonProperty("POItem")]
        public int PoItem { get; set; }

        /// <summary>
        /// With Ignore, a null here is dropped on write. On read, an explicit JSON null is skipped,
        /// so the property keeps whatever value it already had. MaxLength(1) does not trim or
        /// reject a longer string when Newtonsoft serializes it.
        /// </summary>
        [JsonProperty("BatchTransType", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(1)]
        public string BatchTransType { get; set; }

        [JsonProperty("ItemType", NullValueHandling = NullValueHandling.Ignore)]
        public int? ItemType { get; set; }

        [JsonProperty("MatlGroup", NullValueHandling = NullValueHandling.Ignore)]
        public int? MatlGroup { get; set; }

        [JsonProperty("Material", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string Material { get; set; }

        [JsonProperty("VendMatId", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string VendMatId { get; set; }

        [JsonProperty("Description", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(60)]
        public string Description { get; set; }

        /// <summary>
        /// The key is "UM" while the property is Um. RecvYn, JccType, EmGroup, Wo, GlAcct and
        /// SmjcCostType are recased the same way, so match payload fields by the key string rather
        /// than the property name.
        /// </summary>
        [JsonProperty("UM", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(3)]
        public string Um { get; set; }

        [JsonProperty("RecvYN", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(1)]
        public string RecvYn { get; set; }

        [JsonProperty("PostToCo", NullValueHandling = NullValueHandling.Ignore)]
        public int? PostToCo { get; set; }

        [JsonProperty("Loc", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string Loc { get; set; }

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

        [JsonProperty("Equip", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string Equip { get; set; }

        [JsonProperty("CompType", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string CompType { get; set; }

        [JsonProperty("Component", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string Component { get; set; }

        [JsonProperty("EMGroup", NullValueHandling = NullValueHandling.Ignore)]
        public int? EmGroup { get; set; }

        [JsonProperty("CostCode", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string CostCode { get; set; }

        [JsonProperty("EMCType", NullValueHandling = NullValueHandling.Ignore)]
        public int? EmcType { get; set; }

        [JsonProperty("WO", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string Wo { get; set; }

        [JsonProperty("WOItem", NullValueHandling = NullValueHandling.Ignore)]
        public int? WoItem { get; set; }

        [JsonProperty("GLCo", NullValueHandling = NullValueHandling.Ignore)]
        public int? GlCo { get; set; }

        [JsonProperty("GLAcct", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string GlAcct { get; set; }

        /// <summary>
        /// Unlike Mth, this nullable date is omitted from the JSON when it holds null.
        /// </summary>
        [JsonProperty("ReqDate", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? ReqDate { get; set; }

        [JsonProperty("TaxGroup", NullValueHandling = NullValueHandling.Ignore)]
        public int? TaxGroup { get; set; }

        [JsonProperty("TaxCode", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string TaxCode { get; set; }

        [JsonProperty("TaxType", NullValueHandling = NullValueHandling.Ignore)]
        public int? TaxType { get; set; }

        /// <summary>
        /// DecimalConverter handles this value in place of Newtonsoft's default decimal handling.
        /// The same converter is attached to every decimal? in the type, so changing it affects all
        /// amounts and rates together.
        /// </summary>
        [JsonProperty("OrigUnits", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? OrigUnits { get; set; }

        [JsonProperty("OrigUnitCost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? OrigUnitCost { get; set; }

        [JsonProperty("OrigECM", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(1)]
        public string OrigEcm { get; set; }

        [JsonProperty("OrigCost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? OrigCost { get; set; }

        [JsonProperty("OrigTax", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? OrigTax { get; set; }

        /// <summary>
        /// Notes is the only string here without a MaxLength attribute, so validation places no
        /// length limit on it.
        /// </summary>
        [JsonProperty("Notes", NullValueHandling = NullValueHandling.Ignore)]
        public string Notes { get; set; }

        [JsonProperty("RequisitionNum", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string RequisitionNum { get; set; }

        [JsonProperty("PayCategory", NullValueHandling = NullValueHandling.Ignore)]
        public int? PayCategory { get; set; }

        [JsonProperty("PayType", NullValueHandling = NullValueHandling.Ignore)]
        public int? PayType { get; set; }

        [JsonProperty("INCo", NullValueHandling = NullValueHandling.Ignore)]
        public int? InCo { get; set; }

        [JsonProperty("EMCo", NullValueHandling = NullValueHandling.Ignore)]
        public int? EmCo { get; set; }

        [JsonProperty("JCCo", NullValueHandling = NullValueHandling.Ignore)]
        public int? JcCo { get; set; }

        [JsonProperty("JCCmtdTax", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? JcCmtdTax { get; set; }

        [JsonProperty("JCRemCmtdTax", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? JcRemCmtdTax { get; set; }

        [JsonProperty("Supplier", NullValueHandling = NullValueHandling.Ignore)]
        public int? Supplier { get; set; }

        [JsonProperty("SupplierGroup", NullValueHandling = NullValueHandling.Ignore)]
        public int? SupplierGroup { get; set; }

        [JsonProperty("TaxRate", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? TaxRate { get; set; }

        [JsonProperty("GSTRate", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? GstRate { get; set; }

        [JsonProperty("SMCo", NullValueHandling = NullValueHandling.Ignore)]
        public int? SmCo { get; set; }

        [JsonProperty("SMWorkOrder", NullValueHandling = NullValueHandling.Ignore)]
        public int? SmWorkOrder { get; set; }

        [JsonProperty("SMScope", NullValueHandling = NullValueHandling.Ignore)]
        public int? SmScope { get; set; }

        [JsonProperty("SMPhaseGroup", NullValueHandling = NullValueHandling.Ignore)]
        public int? SmPhaseGroup { get; set; }

        [JsonProperty("SMPhase", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string SmPhase { get; set; }

        [JsonProperty("SMJCCostType", NullValueHandling = NullValueHandling.Ignore)]
        public int? SmjcCostType { get; set; }

        [JsonProperty("SMCostType", NullValueHandling = NullValueHandling.Ignore)]
        public int? SmCostType { get; set; }

        /// <summary>
        /// Like the other nullable ints, InsertOrder is omitted entirely when null, so setting it
        /// to null produces the same JSON as never setting it.
        /// </summary>
        [JsonProperty("InsertOrder", NullValueHandling = NullValueHandling.Ignore)]
        public int? InsertOrder { get; set; }
    }
}
