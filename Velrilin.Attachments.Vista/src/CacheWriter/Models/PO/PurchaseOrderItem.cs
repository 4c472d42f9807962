/*
 * Describes one purchase order line as a flat set of properties, each tied to a fixed JSON key
 * through Newtonsoft.Json attributes. Properties marked with NullValueHandling.Ignore are left out
 * of written JSON when null. The other properties follow whatever null handling the serializer
 * settings give. Decimal amounts are read and written through DecimalConverter, and MaxLength
 * attributes record string limits that a DataAnnotations validator can check.
 */
using System;
using Newtonsoft.Json;
using PriviNia.Core;
using PriviNia.Core.SchemaTools;
using System.ComponentModel.DataAnnotations;
using PriviNia.Core.ApiClient;
using Newtonsoft.Json.Linq;

namespace Velrilin.Attachments.Vista.CacheWriter.Models.PO
{
    /// <summary>
    /// The JsonProperty name, not the C# property name, binds each value, so "POCo" maps to PoCo.
    /// Renaming a property is harmless to the JSON, but changing a key string stops that field
    /// round-tripping with existing data.
    /// </summary>
    public class PurchaseOrderItem
    {
        /// <summary>
        /// A plain int: a missing key leaves it at 0, while an explicit JSON null cannot be stored
        /// in an int and makes deserialization fail.
        /// </summary>
        [JsonProperty("POCo")]
        public int PoCo { get; set; }

        /// <summary>
        /// MaxLength is a DataAnnotations rule only. Newtonsoft.Json does not check it, so a
        /// 31-character PO still serializes unchanged unless a validator is run on the object.
        /// </summary>
        [JsonProperty("PO")]
        [MaxLength(30)]
        public string Po { get; set; }

        [JsonProperty("POItem")]
        public int PoItem { get; set; }

        [JsonProperty("ItemType")]
        public int ItemType { get; set; }

        [JsonProperty("MatlGroup")]
        public int MatlGroup { get; set; }

        /// <summary>
        /// With Ignore, a null Material is left out of the output instead of being written as
        /// "Material": null. On reading, a missing key leaves the property null.
        /// </summary>
        [JsonProperty("Material",NullValueHandling =NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string Material { get; set; }

        [JsonProperty("VendMatId", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string VendMatId { get; set; }

        [JsonProperty("Description", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(60)]
        public string Description { get; set; }

        /// <summary>
        /// Unlike Material, Um has no NullValueHandling of its own, so whether a null Um is written
        /// falls to the serializer settings.
        /// </summary>
        [JsonProperty("UM")]
        [MaxLength(3)]
        public string Um { get; set; }

        /// <summary>
        /// A one-character string, so a value such as "Y" fits but "Yes" exceeds the MaxLength(1)
        /// limit.
        /// </summary>
        [JsonProperty("RecvYN")]
        [MaxLength(1)]
        public string RecvYn { get; set; }

        [JsonProperty("PostToCo")]
        public int PostToCo { get; set; }

        [JsonProperty("Loc", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string Loc { get; set; }

        [JsonProperty("Job", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string Job { get; set; }

        /// <summary>
        /// Nullable so that a JSON null or an absent key stays distinct from group 0. An int here
        /// would turn a null in the data into a deserialization error.
        /// </summary>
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

        /// <summary>
        /// Non-nullable like PoCo, so a record lacking GLCo comes back as company 0, not as an
        /// error.
        /// </summary>
        [JsonProperty("GLCo")]
        public int GlCo { get; set; }

        [JsonProperty("GLAcct")]
        [MaxLength(20)]
        public string GlAcct { get; set; }

        /// <summary>
        /// Nullable dates accept JSON null. Non-null text is parsed according to the serializer's
        /// date settings.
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
        /// Each decimal amount passes through DecimalConverter in both directions, so its JSON form
        /// is set by that converter rather than the default decimal handling.
        /// </summary>
        [JsonProperty("OrigUnits")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal OrigUnits { get; set; }

        [JsonProperty("OrigUnitCost")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal OrigUnitCost { get; set; }

        /// <summary>
        /// A single-character string paired with OrigUnitCost, kept to one character by
        /// MaxLength(1).
        /// </summary>
        [JsonProperty("OrigECM", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(1)]
        public string OrigEcm { get; set; }

        [JsonProperty("OrigCost")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal OrigCost { get; set; }

        [JsonProperty("OrigTax")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal OrigTax { get; set; }

        [JsonProperty("CurUnits")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal CurUnits { get; set; }

        [JsonProperty("CurUnitCost")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal CurUnitCost { get; set; }

        /// <summary>
        /// CurEcm follows the same one-character rule as OrigEcm and is likewise omitted when null.
        /// </summary>
        [JsonProperty("CurECM", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(1)]
        public string CurEcm { get; set; }

        [JsonProperty("CurCost")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal CurCost { get; set; }

        [JsonProperty("CurTax")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal CurTax { get; set; }

        /// <summary>
        /// RecvdUnits and the other non-nullable amounts default to 0 when their key is missing
        /// from the input.
        /// </summary>
        [JsonProperty("RecvdUnits")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal RecvdUnits { get; set; }

        [JsonProperty("RecvdCost")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal RecvdCost { get; set; }

        [JsonProperty("BOUnits")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal BoUnits { get; set; }

        [JsonProperty("BOCost")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal BoCost { get; set; }

        [JsonProperty("TotalUnits")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal TotalUnits { get; set; }

        [JsonProperty("TotalCost")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal TotalCost { get; set; }

        [JsonProperty("TotalTax")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal TotalTax { get; set; }

        [JsonProperty("InvUnits")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal InvUnits { get; set; }

        [JsonProperty("InvCost")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal InvCost { get; set; }

        [JsonProperty("InvTax")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal InvTax { get; set; }

        [JsonProperty("RemUnits")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal RemUnits { get; set; }

        [JsonProperty("RemCost")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal RemCost { get; set; }

        [JsonProperty("RemTax")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal RemTax { get; set; }

        /// <summary>
        /// InUseMth and InUseBatchId are both nullable and omitted when null, so the key pair is
        /// absent from the JSON whenever neither has a value.
        /// </summary>
        [JsonProperty("InUseMth", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? InUseMth { get; set; }

        [JsonProperty("InUseBatchId", NullValueHandling = NullValueHandling.Ignore)]
        public int? InUseBatchId { get; set; }

        /// <summary>
        /// PostedDate is non-nullable, so a missing key gives DateTime.MinValue and a JSON null
        /// makes deserialization fail.
        /// </summary>
        [JsonProperty("PostedDate")]
        public DateTime PostedDate { get; set; }

        /// <summary>
        /// Notes carries no MaxLength, so no length limit is recorded for it.
        /// </summary>
        [JsonProperty("Notes",NullValueHandling =NullValueHandling.Ignore)]
        public string Notes { get; set; }

        [JsonProperty("RequisitionNum", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string RequisitionNum { get; set; }

        [JsonProperty("AddedMth", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? AddedMth { get; set; }

        [JsonProperty("AddedBatchID", NullValueHandling = NullValueHandling.Ignore)]
        public int? AddedBatchId { get; set; }

        /// <summary>
        /// A JSON string in GUID form deserializes into this Guid?, and null leaves it unset and
        /// unwritten.
        /// </summary>
        [JsonProperty("UniqueAttchID", NullValueHandling = NullValueHandling.Ignore)]
        public Guid? UniqueAttchId { get; set; }

        [JsonProperty("PayCategory", NullValueHandling = NullValueHandling.Ignore)]
        public int? PayCategory { get; set; }

        [JsonProperty("PayType", NullValueHandling = NullValueHandling.Ignore)]
        public int? PayType { get; set; }

        /// <summary>
        /// KeyId is a non-nullable int and is written even when it is 0.
        /// </summary>
        [JsonProperty("KeyID")]
        public int KeyId { get; set; }

        [JsonProperty("INCo", NullValueHandling = NullValueHandling.Ignore)]
        public int? InCo { get; set; }

        [JsonProperty("EMCo", NullValueHandling = NullValueHandling.Ignore)]
        public int? EmCo { get; set; }

        [JsonProperty("JCCo", NullValueHandling = NullValueHandling.Ignore)]
        public int? JcCo { get; set; }

        /// <summary>
        /// JcCmtdTax and JcRemCmtdTax are non-nullable decimals, so they are never null and default
        /// to 0 when absent.
        /// </summary>
        [JsonProperty("JCCmtdTax")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal JcCmtdTax { get; set; }

        [JsonProperty("JCRemCmtdTax")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal JcRemCmtdTax { get; set; }

        [JsonProperty("Supplier", NullValueHandling = NullValueHandling.Ignore)]
        public int? Supplier { get; set; }

        [JsonProperty("SupplierGroup", NullValueHandling = NullValueHandling.Ignore)]
        public int? SupplierGroup { get; set; }

        /// <summary>
        /// TaxRate and GstRate are non-nullable decimals like the other amounts, so a missing key
        /// reads as a rate of 0.
        /// </summary>
        [JsonProperty("TaxRate")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal TaxRate { get; set; }

        [JsonProperty("GSTRate")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal GstRate { get; set; }

        [JsonProperty("SMCo", NullValueHandling = NullValueHandling.Ignore)]
        public int? SmCo { get; set; }

        [JsonProperty("SMWorkOrder", NullValueHandling = NullValueHandling.Ignore)]
        public int? SmWorkOrder { get; set; }

        /// <summary>
        /// The only nullable decimal with a converter. When the value is null, Ignore leaves the
        /// key out on writing.
        /// </summary>
        [JsonProperty("InvMiscAmt", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? InvMiscAmt { get; set; }

        [JsonProperty("SMScope", NullValueHandling = NullValueHandling.Ignore)]
        public int? SmScope { get; set; }

        [JsonProperty("SMPhaseGroup", NullValueHandling = NullValueHandling.Ignore)]
        public int? SmPhaseGroup { get; set; }

        [JsonProperty("SMPhase", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string SmPhase { get; set; }

        /// <summary>
        /// The key "SMJCCostType" binds this property whatever its C# casing.
        /// </summary>
        [JsonProperty("SMJCCostType", NullValueHandling = NullValueHandling.Ignore)]
        public int? SmjcCostType { get; set; }

        /// <summary>
        /// The last field has no converter or length rule. Like the other nullable ints, it is
        /// absent from the output when null.
        /// </summary>
        [JsonProperty("SMCostType", NullValueHandling = NullValueHandling.Ignore)]
        public int? SmCostType { get; set; }
    }
}
