/*
 * Flat, mutable row shape for one purchase-order change entry within a batch, with no logic.
 * Current change values sit beside Old-prefixed counterparts: the change amounts are non-nullable
 * decimals, while every Old amount is nullable.
 */
using System;

namespace PriviNia.Partners.Selrotix.DatabaseAccessors.BatchedRecordInserters.BatchModels
{
    public class PurchaseOrderChangeBatch
    {
        public int Co { get; set; }
        public DateTime Mth { get; set; }
        public int BatchId { get; set; }
        public int BatchSeq { get; set; }
        public string BatchTransType { get; set; }
        public int? POTrans { get; set; }
        public string ChangeOrder { get; set; }
        /// <summary>
        /// ActDate is a non-nullable DateTime, so an unset instance reports DateTime.MinValue, not
        /// null; OldActDate can be null.
        /// </summary>
        public DateTime ActDate { get; set; }
        public string Description { get; set; }
        public string UM { get; set; }
        public decimal ChangeCurUnits { get; set; }
        public decimal CurUnitCost { get; set; }
        public string ECM { get; set; }
        public decimal ChangeCurCost { get; set; }
        public decimal ChangeBOUnits { get; set; }
        public decimal ChangeBOCost { get; set; }
        /// <summary>
        /// The Old block also carries OldPO and OldPOItem, which have no current counterpart
        /// anywhere in this type.
        /// </summary>
        public string OldPO { get; set; }
        public int? OldPOItem { get; set; }
        public string OldChangeOrder { get; set; }
        public DateTime? OldActDate { get; set; }
        public string OldDescription { get; set; }
        public string OldUM { get; set; }
        public decimal? OldCurUnits { get; set; }
        public decimal? OldUnitCost { get; set; }
        public string OldECM { get; set; }
        public decimal? OldCurCost { get; set; }
        public decimal? OldBOUnits { get; set; }
        public decimal? OldBOCost { get; set; }
        public string Notes { get; set; }
        public decimal? ChgTotCost { get; set; }
        public decimal? OldChgTotCost { get; set; }
        public decimal? ChgToTax { get; set; }
        public int? POCONum { get; set; }
    }
}
