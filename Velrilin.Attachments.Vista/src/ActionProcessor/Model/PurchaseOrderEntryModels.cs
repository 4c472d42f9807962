/*
 * Defines Newtonsoft.Json data shapes for purchase order batch entries: a header with its list of
 * line items, an update header whose item list uses another element type, and a minimal record
 * holding only the batch fields. Every property is pinned to an explicit JSON name, so C# names
 * can be renamed without changing the wire format, but the PropertyName strings cannot. Nullable
 * properties marked NullValueHandling.Ignore are left out of the JSON when null. Value-type
 * properties without that setting are always written, as zero or DateTime.MinValue when unset.
 * Nullable reference checking is disabled for the whole file and restored at its end, so string
 * properties carry no annotations.
 */
#nullable disable
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using PriviNia.Core.SchemaTools;
using Newtonsoft.Json;

namespace Velrilin.Attachments.Vista.ActionProcessor.Model;

/// <summary>
/// Header of a purchase order batch entry, read and written as one JSON object with its line items
/// nested under "PoLineItems". Its property set matches UpdatePurchaseOrderEntry one for one; only
/// the element type of the item list differs. A field added or renamed here usually has to be
/// mirrored there.
/// </summary>
public class PurchaseOrderEntry
{
    /// <summary>
    /// Co, Mth, BatchId and BatchSeq appear in every class of this file and are the whole content
    /// of RemovePoBatchEntry. Being non-nullable, each is always written, so an unset Mth goes out
    /// as DateTime.MinValue rather than being omitted.
    /// </summary>
    [JsonProperty(PropertyName = "Co")] 
    public int Co { get; set; }

    [JsonProperty(PropertyName = "Mth")] 
    public DateTime Mth { get; set; }

    [JsonProperty(PropertyName = "BatchId")]
    public int BatchId { get; set; }

    [JsonProperty(PropertyName = "BatchSeq")]
    public int BatchSeq { get; set; }

    /// <summary>
    /// MaxLength only declares the limit, and Newtonsoft.Json does not check it. An over-long value
    /// passes through serialization unless a DataAnnotations validator is run against the object.
    /// Without NullValueHandling.Ignore, a null here is written as an explicit JSON null rather
    /// than dropped.
    /// </summary>
    [JsonProperty(PropertyName = "BatchTransType")]
    [MaxLength(1)]
    public string BatchTransType { get; set; }

    [JsonProperty(PropertyName = "PO")]
    [MaxLength(30)]
    public string PO { get; set; }

    [JsonProperty(PropertyName = "VendorGroup")]
    public int VendorGroup { get; set; }

    /// <summary>
    /// Worked example: with Vendor left null and Status left at zero, serialization emits no
    /// "Vendor" key but does emit "Status": 0. Only Vendor carries NullValueHandling.Ignore, and
    /// Status is a non-nullable int. On deserialization, a missing "Vendor" leaves the property
    /// null.
    /// </summary>
    [JsonProperty(PropertyName = "Vendor", NullValueHandling = NullValueHandling.Ignore)]
    public int? Vendor { get; set; }

    [JsonProperty(PropertyName = "Description", NullValueHandling = NullValueHandling.Ignore)]
    [MaxLength(60)]
    public string Description { get; set; }

    [JsonProperty(PropertyName = "OrderDate", NullValueHandling = NullValueHandling.Ignore)]
    public DateTime? OrderDate { get; set; }

    [JsonProperty(PropertyName = "OrderedBy", NullValueHandling = NullValueHandling.Ignore)]
    [MaxLength(10)]
    public string OrderedBy { get; set; }

    [JsonProperty(PropertyName = "ExpDate", NullValueHandling = NullValueHandling.Ignore)]
    public DateTime? ExpDate { get; set; }

    [JsonProperty(PropertyName = "Status")]
    public int Status { get; set; }

    /// <summary>
    /// The JSON name keeps the form "JCCo" while the C# name is JcCo. The same split holds for
    /// INCo, UniqueAttchID, POAddressSeq and KeyID below, and the JSON string is what the other
    /// side must match.
    /// </summary>
    [JsonProperty(PropertyName = "JCCo", NullValueHandling = NullValueHandling.Ignore)]
    public int? JcCo { get; set; }

    [JsonProperty(PropertyName = "Job", NullValueHandling = NullValueHandling.Ignore)]
    [MaxLength(10)]
    public string Job { get; set; }

    [JsonProperty(PropertyName = "INCo", NullValueHandling = NullValueHandling.Ignore)]
    public int? InCo { get; set; }

    [JsonProperty(PropertyName = "Loc", NullValueHandling = NullValueHandling.Ignore)]
    [MaxLength(10)]
    public string Loc { get; set; }

    [JsonProperty(PropertyName = "ShipLoc", NullValueHandling = NullValueHandling.Ignore)]
    [MaxLength(10)]
    public string ShipLoc { get; set; }

    [JsonProperty(PropertyName = "Address", NullValueHandling = NullValueHandling.Ignore)]
    [MaxLength(60)]
    public string Address { get; set; }

    [JsonProperty(PropertyName = "City", NullValueHandling = NullValueHandling.Ignore)]
    [MaxLength(30)]
    public string City { get; set; }

    [JsonProperty(PropertyName = "State", NullValueHandling = NullValueHandling.Ignore)]
    [MaxLength(4)]
    public string State { get; set; }

    [JsonProperty(PropertyName = "Zip", NullValueHandling = NullValueHandling.Ignore)]
    [MaxLength(12)]
    public string Zip { get; set; }

    [JsonProperty(PropertyName = "ShipIns", NullValueHandling = NullValueHandling.Ignore)]
    [MaxLength(60)]
    public string ShipIns { get; set; }

    [JsonProperty(PropertyName = "HoldCode", NullValueHandling = NullValueHandling.Ignore)]
    [MaxLength(10)]
    public string HoldCode { get; set; }

    [JsonProperty(PropertyName = "PayTerms", NullValueHandling = NullValueHandling.Ignore)]
    [MaxLength(10)]
    public string PayTerms { get; set; }

    [JsonProperty(PropertyName = "CompGroup", NullValueHandling = NullValueHandling.Ignore)]
    [MaxLength(10)]
    public string CompGroup { get; set; }

    [JsonProperty(PropertyName = "Notes", NullValueHandling = NullValueHandling.Ignore)]
    public string Notes { get; set; }

    /// <summary>
    /// Declared as Guid? so it can be absent; when null the key is left out of the output, and a
    /// missing key deserializes to null.
    /// </summary>
    [JsonProperty(PropertyName = "UniqueAttchID", NullValueHandling = NullValueHandling.Ignore)]
    public Guid? UniqueAttchId { get; set; }

    [JsonProperty(PropertyName = "Attention", NullValueHandling = NullValueHandling.Ignore)]
    [MaxLength(30)]
    public string Attention { get; set; }

    [JsonProperty(PropertyName = "PayAddressSeq", NullValueHandling = NullValueHandling.Ignore)]
    public int? PayAddressSeq { get; set; }

    [JsonProperty(PropertyName = "POAddressSeq", NullValueHandling = NullValueHandling.Ignore)]
    public int? PoAddressSeq { get; set; }

    [JsonProperty(PropertyName = "Address2", NullValueHandling = NullValueHandling.Ignore)]
    [MaxLength(60)]
    public string Address2 { get; set; }

    [JsonProperty(PropertyName = "KeyID", NullValueHandling = NullValueHandling.Ignore)]
    public int? KeyId { get; set; }

    [JsonProperty(PropertyName = "Country", NullValueHandling = NullValueHandling.Ignore)]
    [MaxLength(2)]
    public string Country { get; set; }

    /// <summary>
    /// Serialized under "PoLineItems", not under the C# property name. It has no Ignore setting, so
    /// an unset list is written as null and an empty list as []. Each line repeats Co, Mth, BatchId
    /// and BatchSeq, and nothing in these classes copies them from the header, so whoever builds
    /// the object sets both.
    /// </summary>
    [JsonProperty(PropertyName = "PoLineItems")]
    public List<PurchaseOrderEntryLineItem> PurchaseOrderEntryLineItems { get; set; }
}

/// <summary>
/// One line of a purchase order entry. Value-type fields such as ItemType, MatlGroup, PostToCo,
/// GlCo and the amounts are always present in the JSON. The many nullable company, job, equipment
/// and service references are omitted when null, so a serialized line carries only the references
/// that were set on it.
/// </summary>
public class PurchaseOrderEntryLineItem
{
    [JsonProperty(PropertyName = "Co")] 
    public int Co { get; set; }

    [JsonProperty(PropertyName = "Mth")] 
    public DateTime Mth { get; set; }

    [JsonProperty(PropertyName = "BatchId")]
    public int BatchId { get; set; }

    [JsonProperty(PropertyName = "BatchSeq")]
    public int BatchSeq { get; set; }

    /// <summary>
    /// PoItem maps to "POItem". It is a non-nullable int, so a line built without setting it is
    /// sent with item number 0.
    /// </summary>
    [JsonProperty(PropertyName = "POItem")]
    public int PoItem { get; set; }

    [JsonProperty(PropertyName = "BatchTransType")]
    [MaxLength(1)]
    public string BatchTransType { get; set; }

    [JsonProperty(PropertyName = "ItemType")]
    public int ItemType { get; set; }

    [JsonProperty(PropertyName = "MatlGroup")]
    public int MatlGroup { get; set; }

    [JsonProperty(PropertyName = "Material", NullValueHandling = NullValueHandling.Ignore)]
    [MaxLength(20)]
    public string Material { get; set; }

    [JsonProperty(PropertyName = "VendMatId", NullValueHandling = NullValueHandling.Ignore)]
    [MaxLength(30)]
    public string VendMatId { get; set; }

    [JsonProperty(PropertyName = "Description", NullValueHandling = NullValueHandling.Ignore)]
    [MaxLength(60)]
    public string Description { get; set; }

    /// <summary>
    /// Um and RecvYn are strings with no Ignore setting, so null values are written as JSON null.
    /// RecvYn is limited to one character only by its MaxLength declaration, which the serializer
    /// does not enforce.
    /// </summary>
    [JsonProperty(PropertyName = "UM")]
    [MaxLength(3)]
    public string Um { get; set; }

    [JsonProperty(PropertyName = "RecvYN")]
    [MaxLength(1)]
    public string RecvYn { get; set; }

    /// <summary>
    /// PostToCo here and GlCo below are plain ints, always written. Unlike JcCo, InCo and EmCo
    /// further down, they cannot be absent, so an unset one goes out as 0.
    /// </summary>
    [JsonProperty(PropertyName = "PostToCo")]
    public int PostToCo { get; set; }

    [JsonProperty(PropertyName = "Loc", NullValueHandling = NullValueHandling.Ignore)]
    [MaxLength(10)]
    public string Loc { get; set; }

    [JsonProperty(PropertyName = "Job", NullValueHandling = NullValueHandling.Ignore)]
    [MaxLength(10)]
    public string Job { get; set; }

    [JsonProperty(PropertyName = "PhaseGroup", NullValueHandling = NullValueHandling.Ignore)]
    public int? PhaseGroup { get; set; }

    [JsonProperty(PropertyName = "Phase", NullValueHandling = NullValueHandling.Ignore)]
    [MaxLength(20)]
    public string Phase { get; set; }

    [JsonProperty(PropertyName = "JCCType", NullValueHandling = NullValueHandling.Ignore)]
    public int? JccType { get; set; }

    [JsonProperty(PropertyName = "Equip", NullValueHandling = NullValueHandling.Ignore)]
    [MaxLength(10)]
    public string Equip { get; set; }

    [JsonProperty(PropertyName = "CompType", NullValueHandling = NullValueHandling.Ignore)]
    [MaxLength(10)]
    public string CompType { get; set; }

    [JsonProperty(PropertyName = "Component", NullValueHandling = NullValueHandling.Ignore)]
    [MaxLength(10)]
    public string Component { get; set; }

    [JsonProperty(PropertyName = "EMGroup", NullValueHandling = NullValueHandling.Ignore)]
    public int? EmGroup { get; set; }

    [JsonProperty(PropertyName = "CostCode", NullValueHandling = NullValueHandling.Ignore)]
    [MaxLength(10)]
    public string CostCode { get; set; }

    [JsonProperty(PropertyName = "EMCType", NullValueHandling = NullValueHandling.Ignore)]
    public int? EmcType { get; set; }

    [JsonProperty(PropertyName = "WO", NullValueHandling = NullValueHandling.Ignore)]
    [MaxLength(10)]
    public string Wo { get; set; }

    [JsonProperty(PropertyName = "WOItem", NullValueHandling = NullValueHandling.Ignore)]
    public int? WoItem { get; set; }

    [JsonProperty(PropertyName = "GLCo")] 
    public int GlCo { get; set; }

    [JsonProperty(PropertyName = "GLAcct", NullValueHandling = NullValueHandling.Ignore)]
    [MaxLength(20)]
    public string GlAcct { get; set; }

    [JsonProperty(PropertyName = "ReqDate", NullValueHandling = NullValueHandling.Ignore)]
    public DateTime? ReqDate { get; set; }

    [JsonProperty(PropertyName = "TaxGroup", NullValueHandling = NullValueHandling.Ignore)]
    public int? TaxGroup { get; set; }

    [JsonProperty(PropertyName = "TaxCode", NullValueHandling = NullValueHandling.Ignore)]
    [MaxLength(10)]
    public string TaxCode { get; set; }

    [JsonProperty(PropertyName = "TaxType", NullValueHandling = NullValueHandling.Ignore)]
    public int? TaxType { get; set; }

    /// <summary>
    /// This and each other decimal amount in the class is read and written through the
    /// DecimalConverter named in the attribute, which replaces Newtonsoft's default decimal
    /// handling for that property. The exact text format lives in that converter. Being
    /// non-nullable, every amount is always emitted, as 0 when unset.
    /// </summary>
    [JsonProperty(PropertyName = "OrigUnits")]
    [JsonConverter(typeof(DecimalConverter))]
    public decimal OrigUnits { get; set; }

    [JsonProperty(PropertyName = "OrigUnitCost")]
    [JsonConverter(typeof(DecimalConverter))]
    public decimal OrigUnitCost { get; set; }

    [JsonProperty(PropertyName = "OrigECM", NullValueHandling = NullValueHandling.Ignore)]
    [MaxLength(1)]
    public string OrigEcm { get; set; }

    /// <summary>
    /// OrigCost sits beside OrigUnits and OrigUnitCost but is its own settable field. Nothing here
    /// derives it from the other two, so each of the three is sent exactly as set.
    /// </summary>
    [JsonProperty(PropertyName = "OrigCost")]
    [JsonConverter(typeof(DecimalConverter))]
    public decimal OrigCost { get; set; }

    [JsonProperty(PropertyName = "OrigTax")]
    [JsonConverter(typeof(DecimalConverter))]
    public decimal OrigTax { get; set; }

    [JsonProperty(PropertyName = "Notes", NullValueHandling = NullValueHandling.Ignore)]
    public string Notes { get; set; }
    
    [JsonProperty(PropertyName = "RequisitionNum", NullValueHandling = NullValueHandling.Ignore)]
    [MaxLength(20)]
    public string RequisitionNum { get; set; }

    [JsonProperty(PropertyName = "PayCategory", NullValueHandling = NullValueHandling.Ignore)]
    public int? PayCategory { get; set; }

    [JsonProperty(PropertyName = "PayType", NullValueHandling = NullValueHandling.Ignore)]
    public int? PayType { get; set; }

    [JsonProperty(PropertyName = "INCo", NullValueHandling = NullValueHandling.Ignore)]
    public int? InCo { get; set; }

    [JsonProperty(PropertyName = "EMCo", NullValueHandling = NullValueHandling.Ignore)]
    public int? EmCo { get; set; }

    [JsonProperty(PropertyName = "JCCo", NullValueHandling = NullValueHandling.Ignore)]
    public int? JcCo { get; set; }

    /// <summary>
    /// JcCmtdTax and JcRemCmtdTax use the same converter and are always written, unlike the
    /// nullable company numbers just above them.
    /// </summary>
    [JsonProperty(PropertyName = "JCCmtdTax")]
    [JsonConverter(typeof(DecimalConverter))]
    public decimal JcCmtdTax { get; set; }

    [JsonProperty(PropertyName = "JCRemCmtdTax")]
    [JsonConverter(typeof(DecimalConverter))]
    public decimal JcRemCmtdTax { get; set; }

    [JsonProperty(PropertyName = "Supplier", NullValueHandling = NullValueHandling.Ignore)]
    public int? Supplier { get; set; }

    [JsonProperty(PropertyName = "SupplierGroup", NullValueHandling = NullValueHandling.Ignore)]
    public int? SupplierGroup { get; set; }

    /// <summary>
    /// TaxRate and GstRate are non-nullable decimals, so a line with no tax still sends both as 0.
    /// TaxGroup, TaxCode and TaxType above are instead dropped when null.
    /// </summary>
    [JsonProperty(PropertyName = "TaxRate")]
    [JsonConverter(typeof(DecimalConverter))]
    public decimal TaxRate { get; set; }

    [JsonProperty(PropertyName = "GSTRate")]
    [JsonConverter(typeof(DecimalConverter))]
    public decimal GstRate { get; set; }

    /// <summary>
    /// The SM fields are all nullable and ignored when null, so a line with none of them set sends
    /// none of these keys. SmjcCostType keeps the JSON name "SMJCCostType".
    /// </summary>
    [JsonProperty(PropertyName = "SMCo", NullValueHandling = NullValueHandling.Ignore)]
    public int? SmCo { get; set; }

    [JsonProperty(PropertyName = "SMWorkOrder", NullValueHandling = NullValueHandling.Ignore)]
    public int? SmWorkOrder { get; set; }

    [JsonProperty(PropertyName = "SMScope", NullValueHandling = NullValueHandling.Ignore)]
    public int? SmScope { get; set; }

    [JsonProperty(PropertyName = "SMPhaseGroup", NullValueHandling = NullValueHandling.Ignore)]
    public int? SmPhaseGroup { get; set; }

    [JsonProperty(PropertyName = "SMPhase", NullValueHandling = NullValueHandling.Ignore)]
    [MaxLength(20)]
    public string SmPhase { get; set; }

    [JsonProperty(PropertyName = "SMJCCostType", NullValueHandling = NullValueHandling.Ignore)]
    public int? SmjcCostType { get; set; }

    [JsonProperty(PropertyName = "SMCostType", NullValueHandling = NullValueHandling.Ignore)]
    public int? SmCostType { get; set; }

    /// <summary>
    /// Optional and omitted when null. Apart from this value, the order of lines in the output is
    /// the order of the containing list, since a JSON array preserves it.
    /// </summary>
    [JsonProperty(PropertyName = "InsertOrder", NullValueHandling = NullValueHandling.Ignore)]
    public int? InsertOrder { get; set; }
}

/// <summary>
/// Carries only the four batch fields shared by every class here, with no PO number or line items.
/// All four are non-nullable and therefore always serialized.
/// </summary>
public class RemovePoBatchEntry
{
    [JsonProperty(PropertyName = "Co")] 
    public int Co { get; set; }

    [JsonProperty(PropertyName = "Mth")] 
    public DateTime Mth { get; set; }

    [JsonProperty(PropertyName = "BatchId")]
    public int BatchId { get; set; }

    [JsonProperty(PropertyName = "BatchSeq")]
    public int BatchSeq { get; set; }
}

/// <summary>
/// Same header fields and JSON names as PurchaseOrderEntry. The one difference is that its
/// "PoLineItems" list holds UpdatePurchaseOrderEntryLineItem elements. The same JSON key therefore
/// binds to a different item shape depending on which class is the deserialization target.
/// </summary>
public class UpdatePurchaseOrderEntry
{
    [JsonProperty(PropertyName = "Co")] 
    public int Co { get; set; }

    [JsonProperty(PropertyName = "Mth")] 
    public DateTime Mth { get; set; }

    [JsonProperty(PropertyName = "BatchId")]
    public int BatchId { get; set; }

    [JsonProperty(PropertyName = "BatchSeq")]
    public int BatchSeq { get; set; }

    [JsonProperty(PropertyName = "BatchTransType")]
    [MaxLength(1)]
    public string BatchTransType { get; set; }

    [JsonProperty(PropertyName = "PO")]
    [MaxLength(30)]
    public string PO { get; set; }

    [JsonProperty(PropertyName = "VendorGroup")]
    public int VendorGroup { get; set; }

    [JsonProperty(PropertyName = "Vendor", NullValueHandling = NullValueHandling.Ignore)]
    public int? Vendor { get; set; }

    [JsonProperty(PropertyName = "Description", NullValueHandling = NullValueHandling.Ignore)]
    [MaxLength(60)]
    public string Description { get; set; }

    [JsonProperty(PropertyName = "OrderDate", NullValueHandling = NullValueHandling.Ignore)]
    public DateTime? OrderDate { get; set; }

    [JsonProperty(PropertyName = "OrderedBy", NullValueHandling = NullValueHandling.Ignore)]
    [MaxLength(10)]
    public string OrderedBy { get; set; }

    [JsonProperty(PropertyName = "ExpDate", NullValueHandling = NullValueHandling.Ignore)]
    public DateTime? ExpDate { get; set; }

    [JsonProperty(PropertyName = "Status")]
    public int Status { get; set; }

    [JsonProperty(PropertyName = "JCCo", NullValueHandling = NullValueHandling.Ignore)]
    public int? JcCo { get; set; }

    [JsonProperty(PropertyName = "Job", NullValueHandling = NullValueHandling.Ignore)]
    [MaxLength(10)]
    public string Job { get; set; }

    [JsonProperty(PropertyName = "INCo", NullValueHandling = NullValueHandling.Ignore)]
    public int? InCo { get; set; }

    [JsonProperty(PropertyName = "Loc", NullValueHandling = NullValueHandling.Ignore)]
    [MaxLength(10)]
    public string Loc { get; set; }

    [JsonProperty(PropertyName = "ShipLoc", NullValueHandling = NullValueHandling.Ignore)]
    [MaxLength(10)]
    public string ShipLoc { get; set; }

    [JsonProperty(PropertyName = "Address", NullValueHandling = NullValueHandling.Ignore)]
    [MaxLength(60)]
    public string Address { get; set; }

    [JsonProperty(PropertyName = "City", NullValueHandling = NullValueHandling.Ignore)]
    [MaxLength(30)]
    public string City { get; set; }

    [JsonProperty(PropertyName = "State", NullValueHandling = NullValueHandling.Ignore)]
    [MaxLength(4)]
    public string State { get; set; }

    [JsonProperty(PropertyName = "Zip", NullValueHandling = NullValueHandling.Ignore)]
    [MaxLength(12)]
    public string Zip { get; set; }

    [JsonProperty(PropertyName = "ShipIns", NullValueHandling = NullValueHandling.Ignore)]
    [MaxLength(60)]
    public string ShipIns { get; set; }

    [JsonProperty(PropertyName = "HoldCode", NullValueHandling = NullValueHandling.Ignore)]
    [MaxLength(10)]
    public string HoldCode { get; set; }

    [JsonProperty(PropertyName = "PayTerms", NullValueHandling = NullValueHandling.Ignore)]
    [MaxLength(10)]
    public string PayTerms { get; set; }

    [JsonProperty(PropertyName = "CompGroup", NullValueHandling = NullValueHandling.Ignore)]
    [MaxLength(10)]
    public string CompGroup { get; set; }

    [JsonProperty(PropertyName = "Notes", NullValueHandling = NullValueHandling.Ignore)]
    public string Notes { get; set; }

    [JsonProperty(PropertyName = "UniqueAttchID", NullValueHandling = NullValueHandling.Ignore)]
    public Guid? UniqueAttchId { get; set; }

    [JsonProperty(PropertyName = "Attention", NullValueHandling = NullValueHandling.Ignore)]
    [MaxLength(30)]
    public string Attention { get; set; }

    [JsonProperty(PropertyName = "PayAddressSeq", NullValueHandling = NullValueHandling.Ignore)]
    public int? PayAddressSeq { get; set; }

    [JsonProperty(PropertyName = "POAddressSeq", NullValueHandling = NullValueHandling.Ignore)]
    public int? PoAddressSeq { get; set; }

    [JsonProperty(PropertyName = "Address2", NullValueHandling = NullValueHandling.Ignore)]
    [MaxLength(60)]
    public string Address2 { get; set; }

    [JsonProperty(PropertyName = "KeyID", NullValueHandling = NullValueHandling.Ignore)]
    public int? KeyId { get; set; }

    [JsonProperty(PropertyName = "Country", NullValueHandling = NullValueHandling.Ignore)]
    [MaxLength(2)]
    public string Country { get; set; }

    /// <summary>
    /// Shares the "PoLineItems" key with PurchaseOrderEntry. As there, an unset list serializes as
    /// null rather than being omitted, and an empty list as [].
    /// </summary>
    [JsonProperty(PropertyName = "PoLineItems")]
    public List<UpdatePurchaseOrderEntryLineItem> PurchaseOrderEntryLineItems { get; set; }
}
#nullable restore
