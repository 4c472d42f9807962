/*
 * Flat, mutable row shape for one subcontract change-order entry in a batch, with no logic. Unlike
 * the other batch models here, it has no Co property, so within this type the row is identified
 * only by Mth, BatchId and BatchSeq.
 */
using System;

namespace PriviNia.Partners.Selrotix.DatabaseAccessors.BatchedRecordInserters.BatchModels
{
    public class SubcontractChangeOrderBatch
    {
        public DateTime Mth { get; set; }
        public int BatchId { get; set; }
        public int BatchSeq { get; set; }
        public string BatchTransType { get; set; }
        public int? SLTrans { get; set; }
        public string SL { get; set; }
        /// <summary>
        /// SLItem is non-nullable while OldSLItem is nullable, so a row always has an item number
        /// (0 if unset) but may lack a prior one.
        /// </summary>
        public int SLItem { get; set; }
        public int? SLChangeOrder { get; set; }
        public string AppChangeOrder { get; set; }
        public DateTime ActDate { get; set; }
        public string Description { get; set; }
        public string UM { get; set; }
        public decimal ChangeCurUnits { get; set; }
        public decimal CurUnitCost { get; set; }
        public decimal ChangeCurCost { get; set; }
        public string OldSL { get; set; }
        public int? OldSLItem { get; set; }
        public int? OldSLChangeOrder { get; set; }
        public string OldAppChangeOrder { get; set; }
        public DateTime? OldActDate { get; set; }
        public string OldDescription { get; set; }
        public string OldUM { get; set; }
        public decimal? OldCurUnits { get; set; }
        public decimal? OldUnitCost { get; set; }
        public decimal? OldCurCost { get; set; }
        public string Notes { get; set; }
        public int? PMSLSeq { get; set; }
        public decimal? ChgToTax { get; set; }
        public decimal? ChgToJCCmtdTax { get; set; }
    }
}
