/*
 * Describes one change-order detail row from bPOCD and builds the SQL that loads such rows.
 * SqlQuery aliases columns with nameof of each property so Dapper maps them by name, and it
 * converts the ECM letter into EachHundredThousand. It also returns the KeyID of the joined PO
 * header and PO item into not-mapped KeyId properties. The WHERE clause filters either by company
 * and job pairs written into the text or by a Companies list parameter, optionally narrowed by a
 * minimum order date.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.SqlTypes;
using System.Linq;
using PriviNia.Core;
using PriviNia.Core.RecordProcessor;
using PriviNia.Partners.Selrotix.Models.RecordBases;

namespace PriviNia.Partners.Selrotix.Models
{
    public class PurchaseOrderChangeOrder : ViewpointBaseWithCompany
    {    
        public DateTime BatchMonth { get; set; }
        public int PurchaseOrderTransactionNumber { get; set; }
        public string PurchaseOrderNumber { get; set; }
        public int PurchaseOrderItemNumber { get; set; }
        public string ApprovedChangeOrder { get; set; }
        public DateTime ActualDate { get; set; }
        public string Description { get; set; }
        public string UnitsOfMeasureAbbrev { get; set; }
        public decimal ChangeCurrentUnits { get; set; }
        public decimal CurrentUnitCost { get; set; }
        /// <summary>
        /// Defaults to Each for instances built in code. Rows loaded by SqlQuery overwrite it, and
        /// an ECM other than E, C or M loads as Null rather than this default.
        /// </summary>
        public EachHundredThousand ItemCountBy { get; set; } = EachHundredThousand.Each;
        public decimal ChangeCurrentCost { get; set; }
        public decimal ChangeBackOrderUnits { get; set; }
        public decimal ChangeBackOrderCost { get; set; }
        public int BatchId { get; set; }
        public DateTime PostedDate { get; set; }
        public int? InUseBatchId { get; set; }
        public string Notes { get; set; }
        public int? Sequence { get; set; }
        public decimal? ChangeToTotalCost { get; set; }
        public decimal? ChangeToTax { get; set; }
        public int? PurchaseOrderChangeOrderNumber { get; set; }
        [NotMapped]
        [ViewpointWeakForeignEntity(typeof(PurchaseOrder))]
        public int? PurchaseOrderKeyId { get; set; }
        [ForeignKey(nameof(PurchaseOrderSdbId))]
        public virtual PurchaseOrder PurchaseOrder { get; set; }
        public int? PurchaseOrderSdbId { get; set; }
        /// <summary>
        /// From a LEFT JOIN on company, PO and item number, so it is null for change lines whose
        /// item has no bPOIT row.
        /// </summary>
        [NotMapped]
        [ViewpointWeakForeignEntity(typeof(PurchaseOrderItem))]
        public int? PurchaseOrderItemKeyId { get; set; }
        [ForeignKey(nameof(PurchaseOrderItemSdbId))]
        public virtual PurchaseOrderItem PurchaseOrderItem { get; set; }
        public int? PurchaseOrderItemSdbId { get; set; }
        [ForeignKey(nameof(PurchaseOrderChangeOrderHeaderSdbId))]
        public PurchaseOrderChangeOrderHeader PurchaseOrderChangeOrderHeader { get; set; }
        [DoNotUpdate]
        public int? PurchaseOrderChangeOrderHeaderSdbId { get; set; }

        public int? JobPhaseSdbId { get; set; }
        [ForeignKey(nameof(JobPhaseSdbId))]
        public virtual JobPhase JobPhase { get; set; }

        public int? CostTypeSdbId { get; set; }
        [ForeignKey(nameof(CostTypeSdbId))]
        public virtual CostType CostType { get; set; }

        public string JobNumber { get; set; }
        public string PhaseNumber { get; set; }
        public int? CostTypeNumber { get; set; }

        public static string SqlQuery(bool addJobParameter = false, bool addOrderDateParameter = false, IEnumerable<JobFilterParameters> jobCodes = null)
        {
            // The INNER JOIN keeps only headers whose JCCo equals their POCo, and NOLOCK lets the
            // reads skip shared locks, so they may see uncommitted rows. Each job term writes JCCo
            // as a literal and doubles single quotes in Job; for example, JCCo 1 and Job A'1 give
            // (purCo.POCo = 1 AND pur.Job = 'A''1'). The ternaries sit in parentheses because +
            // binds tighter than ?:. The date test is strict, so an order dated exactly
            // MinOrderDate is excluded.
            return 
$@" SELECT 
purCo.POCo {nameof(Company)}
,purCo.Mth {nameof(BatchMonth)}
,purCo.POTrans {nameof(PurchaseOrderTransactionNumber)}
,purCo.PO {nameof(PurchaseOrderNumber)}
,purCo.POItem {nameof(PurchaseOrderItemNumber)}
,purCo.ChangeOrder {nameof(ApprovedChangeOrder)}
,purCo.ActDate {nameof(ActualDate)}
,purCo.Description {nameof(Description)}
,purCo.UM {nameof(UnitsOfMeasureAbbrev)}
,purCo.ChangeCurUnits {nameof(ChangeCurrentUnits)}
,purCo.CurUnitCost {nameof(CurrentUnitCost)}
,CASE purCo.[ECM] WHEN 'E' THEN {(int) EachHundredThousand.Each}
WHEN 'C' THEN {(int) EachHundredThousand.Hundred} 
WHEN 'M' THEN {(int) EachHundredThousand.Thousand}
ELSE {(int) EachHundredThousand.Null} END {nameof(ItemCountBy)}
,purCo.ChangeCurCost {nameof(ChangeCurrentCost)}
,purCo.ChangeBOUnits {nameof(ChangeBackOrderUnits)}
,purCo.ChangeBOCost {nameof(ChangeBackOrderCost)}
,purCo.BatchId {nameof(BatchId)}
,purCo.PostedDate {nameof(PostedDate)}
,purCo.InUseBatchId {nameof(InUseBatchId)}
,purCo.Notes {nameof(Notes)}
,purCo.Seq {nameof(Sequence)}
,purCo.ChgTotCost {nameof(ChangeToTotalCost)}
,purCo.KeyID {nameof(KeyId)}
,purCo.ChgToTax {nameof(ChangeToTax)}
,purCo.POCONum {nameof(PurchaseOrderChangeOrderNumber)}
,poi.KeyID {nameof(PurchaseOrderItemKeyId)}
,pur.KeyID {nameof(PurchaseOrderKeyId)}
FROM bPOCD purCo (NOLOCK)
INNER JOIN bPOHD pur (NOLOCK) ON purCo.POCo = pur.POCo AND purCo.PO = pur.PO AND pur.JCCo = pur.POCo
LEFT JOIN bPOIT poi (NOLOCK) ON purCo.POCo = poi.POCo AND purCo.PO = poi.PO AND purCo.POItem = poi.POItem
WHERE " + (addJobParameter 
                 ? " (" + string.Join(" OR ", jobCodes.Select(x => $"(purCo.POCo = {x.JCCo} AND pur.Job = '{x.Job?.Replace("'", "''")}')")) + ") "
                 : " purCo.POCo IN @Companies "	)	 +
(addOrderDateParameter ? " AND pur.OrderDate > @MinOrderDate" : "");
        }
    }
}
