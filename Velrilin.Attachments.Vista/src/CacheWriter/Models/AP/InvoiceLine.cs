/*
 * Holds one line record as a flat set of settable properties whose JSON key names are fixed by
 * Newtonsoft.Json attributes, so the object can be read from or written to JSON whose keys differ
 * from the C# names (for example the key "APCo" fills ApCo). The class has no behaviour of its
 * own. Nullable members carry NullValueHandling.Ignore and drop out of serialized output when
 * null, while non-nullable numbers, dates and a few flag strings are always written. Decimal
 * amounts go through DecimalConverter from PriviNia.Core.SchemaTools, and InvoiceHeaderKeyId is
 * kept out of JSON entirely.
 */
using System;
using System.ComponentModel.DataAnnotations;
using PriviNia.Core.SchemaTools;
using Newtonsoft.Json;

namespace Velrilin.Attachments.Vista.CacheWriter.Models.AP
{
    /// <summary>
    /// The properties are independent: no setter validates, derives or links values, so any
    /// combination can be assigned, including one that breaks a MaxLength limit. Those limits apply
    /// only where a DataAnnotations validator or another consumer of the attributes checks the
    /// object; Json.NET ignores them.
    /// </summary>
    public class InvoiceLine
    {
        /// <summary>
        /// The first five members are non-nullable, so serialization always writes them. A JSON
        /// document lacking one of these keys leaves the default, for example 0 for an int or
        /// DateTime.MinValue for Mth.
        /// </summary>
        [JsonProperty("APCo")]
        public int ApCo { get; set; }
        [JsonProperty("Mth")]
        public DateTime Mth { get; set; }
        [JsonProperty("APTrans")]
        public int ApTrans { get; set; }
        [JsonProperty("APLine")]
        public int ApLine { get; set; }
        [JsonProperty("LineType")]
        public int LineType { get; set; }
        /// <summary>
        /// With NullValueHandling.Ignore, a null Po is left out of the output rather than written
        /// as "PO": null. The same holds for every other member that carries this setting.
        /// </summary>
        [JsonProperty("PO", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string Po { get; set; }
        /// <summary>
        /// Nullable ints such as this one are serialized only when they have a value. Setting 0
        /// still writes "POItem": 0, because only null is skipped.
        /// </summary>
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
        /// The job, phase and cost-type members below follow the same pattern. They are optional,
        /// omitted when null, and their string lengths are bounded only by the MaxLength metadata.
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
        /// GlCo is non-nullable and always serialized, unlike the optional company keys above it,
        /// so an unset value goes out as 0.
        /// </summary>
        [JsonProperty("GLCo")]
        public int GlCo { get; set; }
        /// <summary>
        /// GlAcct has MaxLength but no NullValueHandling setting, so a null value is written as an
        /// explicit JSON null instead of being omitted.
        /// </summary>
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
        /// Every decimal amount on the line is read and written through DecimalConverter, so its
        /// JSON form is whatever that converter produces rather than Json.NET's default decimal
        /// handling. These members are non-nullable and are present in every serialized line.
        /// </summary>
        [JsonProperty("Units"),
         JsonConverter(typeof(DecimalConverter))]
        public decimal Units { get; set; }
        [JsonProperty("UnitCost"),
         JsonConverter(typeof(DecimalConverter))]
        public decimal UnitCost { get; set; }
        [JsonProperty("ECM", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(1)]
        public string Ecm { get; set; }
        [JsonProperty("VendorGroup", NullValueHandling = NullValueHandling.Ignore)]
        public int? VendorGroup { get; set; }
        [JsonProperty("Supplier", NullValueHandling = NullValueHandling.Ignore)]
        public int? Supplier { get; set; }
        [JsonProperty("PayType")]
        public int PayType { get; set; }
        [JsonProperty("GrossAmt"),
         JsonConverter(typeof(DecimalConverter))]
        public decimal GrossAmt { get; set; }
        [JsonProperty("MiscAmt"),
         JsonConverter(typeof(DecimalConverter))]
        public decimal MiscAmt { get; set; }
        /// <summary>
        /// MiscYn, PoPayTypeYn and SubjToOnCostYn are one-character strings without
        /// NullValueHandling.Ignore. Unlike most other strings here, they are emitted as null when
        /// unset.
        /// </summary>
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
        [JsonProperty("TaxBasis"),
         JsonConverter(typeof(DecimalConverter))]
        public decimal TaxBasis { get; set; }
        [JsonProperty("TaxAmt"),
         JsonConverter(typeof(DecimalConverter))]
        public decimal TaxAmt { get; set; }
        [JsonProperty("Retainage"),
         JsonConverter(typeof(DecimalConverter))]
        public decimal Retainage { get; set; }
        [JsonProperty("Discount"),
         JsonConverter(typeof(DecimalConverter))]
        public decimal Discount { get; set; }
        [JsonProperty("BurUnitCost"),
         JsonConverter(typeof(DecimalConverter))]
        public decimal BurUnitCost { get; set; }
        [JsonProperty("BECM", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(1)]
        public string Becm { get; set; }
        [JsonProperty("Notes", NullValueHandling = NullValueHandling.Ignore)]
        public string Notes { get; set; }
        [JsonProperty("POPayTypeYN")]
        [MaxLength(1)]
        public string PoPayTypeYn { get; set; }
        /// <summary>
        /// A Guid? is written in its string form when set and is omitted when null.
        /// </summary>
        [JsonProperty("UniqueAttchID", NullValueHandling = NullValueHandling.Ignore)]
        public Guid? UniqueAttchId { get; set; }
        [JsonProperty("PayCategory", NullValueHandling = NullValueHandling.Ignore)]
        public int? PayCategory { get; set; }
        [JsonProperty("KeyID")]
        public int KeyId { get; set; }
        /// <summary>
        /// The JSON key includes the '#' character, so incoming JSON must use "Receiver#" for this
        /// property to be filled on read, and output always uses that key.
        /// </summary>
        [JsonProperty("Receiver#", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string Receiver { get; set; }
        /// <summary>
        /// SlKeyId is a long rather than an int, so values above Int32.MaxValue (2147483647) fit
        /// here.
        /// </summary>
        [JsonProperty("SLKeyID", NullValueHandling = NullValueHandling.Ignore)]
        public long? SlKeyId { get; set; }
        [JsonProperty("SMCo", NullValueHandling = NullValueHandling.Ignore)]
        public int? SmCo { get; set; }
        [JsonProperty("SMWorkOrder", NullValueHandling = NullValueHandling.Ignore)]
        public int? SmWorkOrder { get; set; }
        [JsonProperty("Scope", NullValueHandling = NullValueHandling.Ignore)]
        public int? Scope { get; set; }
        [JsonProperty("SMStandardItem", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string SmStandardItem { get; set; }
        [JsonProperty("POItemLine", NullValueHandling = NullValueHandling.Ignore)]
        public int? PoItemLine { get; set; }
        [JsonProperty("SMCostType", NullValueHandling = NullValueHandling.Ignore)]
        public int? SmCostType { get; set; }
        [JsonProperty("SMJCCostType", NullValueHandling = NullValueHandling.Ignore)]
        public int? SmjcCostType { get; set; }
        [JsonProperty("SMPhaseGroup", NullValueHandling = NullValueHandling.Ignore)]
        public int? SmPhaseGroup { get; set; }
        [JsonProperty("SubjToOnCostYN")]
        [MaxLength(1)]
        public string SubjToOnCostYn { get; set; }
        [JsonProperty("OnCostStatus", NullValueHandling = NullValueHandling.Ignore)]
        public int? OnCostStatus { get; set; }
        /// <summary>
        /// These members use JSON keys that start with a lower-case "oc", and on output the keys
        /// are written exactly as given in the attributes, for example "ocApplyMth".
        /// </summary>
        [JsonProperty("ocApplyMth", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? OcApplyMth { get; set; }
        [JsonProperty("ocApplyTrans", NullValueHandling = NullValueHandling.Ignore)]
        public int? OcApplyTrans { get; set; }
        [JsonProperty("ocApplyLine", NullValueHandling = NullValueHandling.Ignore)]
        public int? OcApplyLine { get; set; }
        [JsonProperty("ATOCategory", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(4)]
        public string AtoCategory { get; set; }
        [JsonProperty("ocSchemeID", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string OcSchemeId { get; set; }
        [JsonProperty("ocMembershipNbr", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(60)]
        public string OcMembershipNbr { get; set; }
        [JsonProperty("SMPhase", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string SmPhase { get; set; }
        /// <summary>
        /// SmTaxLiability is non-nullable, so a line with no value for it still serializes its
        /// default of 0 through DecimalConverter.
        /// </summary>
        [JsonProperty("SMTaxLiability"),
         JsonConverter(typeof(DecimalConverter))]
        public decimal SmTaxLiability { get; set; }
        /// <summary>
        /// JsonIgnore keeps InvoiceHeaderKeyId out of both serialized output and deserialization. A
        /// freshly deserialized line therefore has 0 here until code assigns a value.
        /// </summary>
        [JsonIgnore]
        public int InvoiceHeaderKeyId { get; set; }


      
    }
}
