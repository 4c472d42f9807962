/*
 * Holds one PO batch entry line, carrying company, month, batch, batch sequence and PO item, in
 * the form Json.NET reads and writes for the cache. Nullable members read null from a missing key,
 * while non-nullable ints and decimals read 0. A 0 there may therefore mean the key was missing
 * rather than that a zero was stored.
 */
using System;
using Newtonsoft.Json;

namespace Velrilin.Attachments.Vista.CacheWriter.Models.PO
{
    /// <summary>
    /// A PO batch entry line (POIB) as the cache holds it. Each property matches a column alias of the batch entry reader; PurchaseOrderKeyId is the KeyID of its header.
    /// </summary>
    public class PurchaseOrderEntryLineItem
    {
        [JsonProperty("Co")]
        public int Co { get; set; }

        [JsonProperty("Mth")]
        public DateTime Mth { get; set; }

        [JsonProperty("BatchId")]
        public int BatchId { get; set; }

        [JsonProperty("BatchSeq")]
        public int BatchSeq { get; set; }

        [JsonProperty("POItem")]
        public int PoItem { get; set; }

        [JsonProperty("BatchTransType")]
        public string BatchTransType { get; set; }

        [JsonProperty("ItemType")]
        public int ItemType { get; set; }

        /// <summary>
        /// MatlGroup is non-nullable while PhaseGroup, EMGroup and TaxGroup are nullable, so a line
        /// with no material group reads 0.
        /// </summary>
        [JsonProperty("MatlGroup")]
        public int MatlGroup { get; set; }

        [JsonProperty("Material")]
        public string Material { get; set; }

        [JsonProperty("VendMatId")]
        public string VendMatId { get; set; }

        [JsonProperty("Description")]
        public string Description { get; set; }

        [JsonProperty("UM")]
        public string Um { get; set; }

        [JsonProperty("RecvYN")]
        public string RecvYn { get; set; }

        /// <summary>
        /// PostToCo is non-nullable, unlike the nullable INCo, EMCo, JCCo and SMCo further down.
        /// </summary>
        [JsonProperty("PostToCo")]
        public int PostToCo { get; set; }

        [JsonProperty("Loc")]
        public string Loc { get; set; }

        [JsonProperty("Job")]
        public string Job { get; set; }

        [JsonProperty("PhaseGroup")]
        public int? PhaseGroup { get; set; }

        [JsonProperty("Phase")]
        public string Phase { get; set; }

        [JsonProperty("JCCType")]
        public int? JccType { get; set; }

        [JsonProperty("Equip")]
        public string Equip { get; set; }

        [JsonProperty("CompType")]
        public string CompType { get; set; }

        [JsonProperty("Component")]
        public string Component { get; set; }

        [JsonProperty("EMGroup")]
        public int? EmGroup { get; set; }

        [JsonProperty("CostCode")]
        public string CostCode { get; set; }

        [JsonProperty("EMCType")]
        public int? EmcType { get; set; }

        [JsonProperty("WO")]
        public string Wo { get; set; }

        [JsonProperty("WOItem")]
        public int? WoItem { get; set; }

        /// <summary>
        /// GLCo defaults to 0 when absent; GLAcct is a string and may be null.
        /// </summary>
        [JsonProperty("GLCo")]
        public int GlCo { get; set; }

        [JsonProperty("GLAcct")]
        public string GlAcct { get; set; }

        [JsonProperty("ReqDate")]
        public DateTime? ReqDate { get; set; }

        [JsonProperty("TaxGroup")]
        public int? TaxGroup { get; set; }

        [JsonProperty("TaxCode")]
        public string TaxCode { get; set; }

        [JsonProperty("TaxType")]
        public int? TaxType { get; set; }

        /// <summary>
        /// Quantities, costs, tax and rates are decimal, so they keep exact base-10 values, and
        /// each defaults to 0 when its key is missing. For example, with OrigUnits 10 and
        /// OrigUnitCost 2.5, nothing here sets OrigCost to 25; it holds only what the JSON gave.
        /// </summary>
        [JsonProperty("OrigUnits")]
        public decimal OrigUnits { get; set; }

        [JsonProperty("OrigUnitCost")]
        public decimal OrigUnitCost { get; set; }

        /// <summary>
        /// OrigECM is free text, and this type does not check it.
        /// </summary>
        [JsonProperty("OrigECM")]
        public string OrigEcm { get; set; }

        [JsonProperty("OrigCost")]
        public decimal OrigCost { get; set; }

        [JsonProperty("OrigTax")]
        public decimal OrigTax { get; set; }

        [JsonProperty("Notes")]
        public string Notes { get; set; }

        [JsonProperty("RequisitionNum")]
        public string RequisitionNum { get; set; }

        [JsonProperty("PayCategory")]
        public int? PayCategory { get; set; }

        [JsonProperty("PayType")]
        public int? PayType { get; set; }

        [JsonProperty("INCo")]
        public int? InCo { get; set; }

        [JsonProperty("EMCo")]
        public int? EmCo { get; set; }

        [JsonProperty("JCCo")]
        public int? JcCo { get; set; }

        [JsonProperty("JCCmtdTax")]
        public decimal JcCmtdTax { get; set; }

        [JsonProperty("JCRemCmtdTax")]
        public decimal JcRemCmtdTax { get; set; }

        [JsonProperty("Supplier")]
        public int? Supplier { get; set; }

        [JsonProperty("SupplierGroup")]
        public int? SupplierGroup { get; set; }

        [JsonProperty("TaxRate")]
        public decimal TaxRate { get; set; }

        [JsonProperty("GSTRate")]
        public decimal GstRate { get; set; }

        /// <summary>
        /// Every SM field is nullable, so a line without SM data reads null for each of them.
        /// </summary>
        [JsonProperty("SMCo")]
        public int? SmCo { get; set; }

        [JsonProperty("SMWorkOrder")]
        public int? SmWorkOrder { get; set; }

        [JsonProperty("SMScope")]
        public int? SmScope { get; set; }

        [JsonProperty("SMPhaseGroup")]
        public int? SmPhaseGroup { get; set; }

        [JsonProperty("SMPhase")]
        public string SmPhase { get; set; }

        /// <summary>
        /// The property SmjcCostType maps to the key SMJCCostType and is separate from SMCostType
        /// below.
        /// </summary>
        [JsonProperty("SMJCCostType")]
        public int? SmjcCostType { get; set; }

        [JsonProperty("SMCostType")]
        public int? SmCostType { get; set; }

        /// <summary>
        /// The key is PurchaseOrderKeyID with ID in capitals; its int type matches the int KeyId of
        /// PurchaseOrderEntry.
        /// </summary>
        [JsonProperty("PurchaseOrderKeyID")]
        public int PurchaseOrderKeyId { get; set; }


    }
}
