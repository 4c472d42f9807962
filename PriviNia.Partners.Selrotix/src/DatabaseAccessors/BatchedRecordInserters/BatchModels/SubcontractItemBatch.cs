/*
 * Flat, mutable row shape for one subcontract item entry within a batch, holding only
 * auto-properties with no validation or computation. Item, job, GL, cost and tax fields each sit
 * beside an Old-prefixed counterpart, so one instance can hold both current and prior values.
 */
using System;

namespace PriviNia.Partners.Selrotix.DatabaseAccessors.BatchedRecordInserters.BatchModels
{
    public class SubcontractItemBatch
    {
        public int Co { get; set; }
        public DateTime Mth { get; set; }
        public int BatchId { get; set; }
        public int BatchSeq { get; set; }
        public int SLItem { get; set; }
        public string BatchTransType { get; set; }
        public int ItemType { get; set; }
        public int? Addon { get; set; }
        public decimal AddonPct { get; set; }
        public int JCCo { get; set; }
        public string Job { get; set; }
        public int PhaseGroup { get; set; }
        public string Phase { get; set; }
        public int JCCType { get; set; }
        public string Description { get; set; }
        public string UM { get; set; }
        public int GLCo { get; set; }
        public string GLAcct { get; set; }
        public decimal WCRetPct { get; set; }
        public decimal SMRetPct { get; set; }
        public int VendorGroup { get; set; }
        public int? Supplier { get; set; }
        /// <summary>
        /// OrigUnits, OrigUnitCost and OrigCost are independent decimals, and nothing here derives
        /// OrigCost from the other two. Any relation between them rests on whoever fills the row.
        /// </summary>
        public decimal OrigUnits { get; set; }
        public decimal OrigUnitCost { get; set; }
        public decimal OrigCost { get; set; }
        public string Notes { get; set; }
        public int? OldItemType { get; set; }
        public int? OldAddon { get; set; }
        public decimal? OldAddonPct { get; set; }
        public int? OldJCCo { get; set; }
        public string OldJob { get; set; }
        public int? OldPhaseGroup { get; set; }
        public string OldPhase { get; set; }
        public int? OldJCCType { get; set; }
        public string OldDesc { get; set; }
        public string OldUM { get; set; }
        public int? OldGLCo { get; set; }
        public string OldGLAcct { get; set; }
        public decimal? OldWCRetPct { get; set; }
        public decimal? OldSMRetPct { get; set; }
        public int? OldSupplier { get; set; }
        public decimal? OldOrigUnits { get; set; }
        public decimal? OldOrigUnitCost { get; set; }
        public decimal? OldOrigCost { get; set; }
        /// <summary>
        /// The tax fields break the nullable pattern of the Old block. TaxType, TaxCode, TaxGroup,
        /// OrigTax and their Old pairs may be null, but JCCmtdTax, TaxRate, GSTRate, JCRemCmtdTax
        /// and their Old values are non-nullable decimals that read 0 when unset.
        /// </summary>
        public int? TaxType { get; set; }
        public int? OldTaxType { get; set; }
        public string TaxCode { get; set; }
        public string OldTaxCode { get; set; }
        public int? TaxGroup { get; set; }
        public int? OldTaxGroup { get; set; }
        public decimal? OrigTax { get; set; }
        public decimal? OldOrigTax { get; set; }
        public decimal JCCmtdTax { get; set; }
        public decimal OldJCCmtdTax { get; set; }
        public decimal TaxRate { get; set; }
        public decimal GSTRate { get; set; }
        public decimal OldTaxRate { get; set; }
        public decimal OldGSTRate { get; set; }
        public decimal JCRemCmtdTax { get; set; }
        public decimal OldJCRemCmtdTax { get; set; }
        /// <summary>
        /// PMSLKeyID is nullable and has no Old counterpart, so an unset value stays null.
        /// </summary>
        public int? PMSLKeyID { get; set; }
    }
}
