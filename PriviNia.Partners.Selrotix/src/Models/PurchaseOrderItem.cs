/*
 * Models one purchase-order line, and SqlQuery builds the SELECT that fills it. The aliases are
 * built with nameof, so renaming a property renames its column alias and keeps name-based mapping
 * working. The line is joined to its order header, which is required and also supplies OrderDate,
 * and optionally to a job phase and a cost type; each join contributes only its KeyID, into the
 * matching *KeyId property. The caller's flags choose the WHERE clause: an OR list of company/job
 * pairs or a company list bound as @Companies, optionally narrowed by order date.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data;
using System.Linq;
using Dapper;
using PriviNia.Core.ApiClient;
using PriviNia.Core.RecordProcessor;
using PriviNia.Partners.Selrotix.Models.RecordBases;
using static PriviNia.Partners.Selrotix.Models.RecordBases.ViewpointTrimCodeAttribute;

namespace PriviNia.Partners.Selrotix.Models
{
    public class PurchaseOrderItem : ViewpointBaseWithCompany
    {
        public string PurchaseOrderNumber { get; set; }
        /// <summary>
        /// The query selects no column for this property or for the other Clean* properties; each
        /// attribute names the raw code property it is tied to.
        /// </summary>
        [ViewpointTrimCode(nameof(PurchaseOrderNumber))]
        public string CleanPurchaseOrderNumber { get; set; }
        public int PurchaseOrderItemNumber { get; set; }
        public int? PurchaseOrderItemType { get; set; }
        public int MatlGroup { get; set; }
        public string MaterialCode { get; set; }
        public string VendorMaterialId { get; set; }
        public string Description { get; set; }
        public string UnitOfMeasureAbbrev { get; set; }
        public int PostToCompany { get; set; }
        public string Location { get; set; }
        public string JobCode { get; set; }
        [ViewpointTrimCode(nameof(JobCode))]
        public string CleanJobCode { get; set; }
        public int? PhaseGroup { get; set; }
        public string PhaseCode { get; set; }
        [ViewpointTrimCode(nameof(PhaseCode))]
        public string CleanPhaseCode { get; set; }
        public int? CostTypeCode { get; set; }
        public string EquipmentCode { get; set; }
        public string CompType { get; set; }
        public string Component { get; set; }
        public int? EquipmentMaterialGroup { get; set; }
        public string CostCode { get; set; }
        public int? EquipmentMaterialCostType { get; set; }
        public string WorkOderCode { get; set; }
        public int? WorkOrderItemNumber { get; set; }
        public int GeneralLedgerCompany { get; set; }
        public string GeneralLedgerAccount { get; set; }
        public DateTime? ReqDate { get; set; }
        public int? TaxGroup { get; set; }
        public string TaxCode { get; set; }
        public int? TaxType { get; set; }
        public decimal OriginalUnits { get; set; }
        public decimal OriginalUnitCost { get; set; }
        /// <summary>
        /// Filled from the OrigECM letter through a CASE in SqlQuery that yields 0, 1, 2 or 3, and
        /// that integer is read as the enum's numeric value. CurrentEachHundredThousand is filled
        /// the same way from CurECM.
        /// </summary>
        public EachHundredThousand OriginalEachHundredThousand { get; set; }
        public decimal OriginalCost { get; set; }
        public decimal OriginalTax { get; set; }
        public decimal CurrentUnits { get; set; }
        public decimal CurrentUnitCost { get; set; }
        public EachHundredThousand CurrentEachHundredThousand { get; set; }
        public decimal CurrentCost { get; set; }
        public decimal CurrentTax { get; set; }
        public decimal RecvdUnits { get; set; }
        public decimal RecvdCost { get; set; }
        public decimal BackOrderUnits { get; set; }
        public decimal BackOrderCost { get; set; }
        public decimal TotalUnits { get; set; }
        public decimal TotalCost { get; set; }
        public decimal TotalTax { get; set; }
        public decimal InvoicedUnits { get; set; }
        public decimal InvoicedCost { get; set; }
        public decimal InvoicedTax { get; set; }
        public decimal RemainingUnits { get; set; }
        public decimal RemainingCost { get; set; }
        public decimal RemainingTax { get; set; }
        public DateTime PostedDate { get; set; }
        public string Notes { get; set; }
        public string RequisitionNumber { get; set; }
        public int? PayCategory { get; set; }
        public int? PayType { get; set; }
        public int? InvoiceCompany { get; set; }
        public int? EquipmentMaterialCompany { get; set; }
        public int? JobCostCompany { get; set; }
        public decimal JobCostCommitedTax { get; set; }
        public decimal JobCostRemainingCommitedTax { get; set; }
        public int? SupplierCode { get; set; }
        public int? SupplierGroup { get; set; }
        public decimal TaxRate { get; set; }
        public decimal GSTRate { get; set; }
        public decimal? InvMiscAmt { get; set; }
        public DateTime? OrderDate { get; set; }
        /// <summary>
        /// Nullable, but the query's CASE always yields 1 or 0 here, so a row read through SqlQuery
        /// never leaves it null.
        /// </summary>
        public bool? Recieved { get; set; }
        public DateTime? InUseMonth { get; set; }
        public int? InUseBatchId { get; set; }
        public DateTime? AddedMonth { get; set; }
        public int? AddedBatchId { get; set; }
        public int? SmCompany { get; set; }
        public int? SmWorkOrder { get; set; }
        public int? SmScope { get; set; }
        public int? SmPhaseGroup { get; set; }
        public string SmPhase { get; set; }
        public int? SmJcCostType { get; set; }
        public int? SmCostType { get; set; }

        /// <summary>
        /// Taken from the header's KeyID through an INNER join, so every row from SqlQuery sets it
        /// even though the type allows null.
        /// </summary>
        [NotMapped, ViewpointWeakForeignEntity(typeof(PurchaseOrder))]
        public int? PurchaseOrderKeyId { get; set; }
        public int? PurchaseOrderSdbId { get; set; }
        [ForeignKey(nameof(PurchaseOrderSdbId))]
        public virtual PurchaseOrder PurchaseOrder { get; set; }
        /// <summary>
        /// Comes from a LEFT join that needs JCCo, Job, PhaseGroup and Phase all to match. A line
        /// with no job, for example an inventory or equipment line, gets null.
        /// </summary>
        [NotMapped, ViewpointWeakForeignEntity(typeof(JobPhase))]
        public int? JobPhaseKeyId { get; set; }
        public int? JobPhaseSdbId { get; set; }
        [ForeignKey(nameof(JobPhaseSdbId))]
        public virtual JobPhase JobPhase { get; set; }
        /// <summary>
        /// LEFT-joined on PhaseGroup and JCCType, so it is null when the line has no cost type.
        /// Unlike the other *KeyId properties it has no NotMapped, so the entity mapping treats it
        /// as a column as well.
        /// </summary>
        [ViewpointWeakForeignEntity(typeof(CostType))]
        public int? CostTypeKeyId { get; set; }
        public int? CostTypeSdbId { get; set; }
        [ForeignKey(nameof(CostTypeSdbId))]
        public virtual CostType CostType { get; set; }
        /// <summary>
        /// SqlQuery selects no column for this property, so it keeps its default after a read.
        /// </summary>
        [DoNotUpdate, DoNotInsert]
        public int? InsertOrder { get; set; }

        public static string SqlQuery(bool addJobParameter = false, bool addOrderDateParameter = false, IEnumerable<JobFilterParameters> jobCodes = null)
        {
            // The ECM CASE expressions map 'E' to 0, 'C' to 1, 'M' to 2, and anything else, NULL
            // included, to 3. With the job filter, each entry becomes one parenthesised condition
            // joined by OR, and single quotes in Job are doubled: JCCo 1 with Job A'B gives
            // (poi.POCo = 1 AND po.Job = 'A''B'). The job is tested on the header, po.Job, and the
            // company on poi.POCo, not on the line's own JCCo or Job. The order-date test is a
            // strict greater-than, so an order dated exactly @MinOrderDate is excluded.
            return "SELECT \r\n" +
                   "poi.POCo "+nameof(Company) +
                   "\r\n,poi.PO "+nameof(PurchaseOrderNumber) +
                   "\r\n,poi.POItem "+nameof(PurchaseOrderItemNumber) +
                   "\r\n,poi.ItemType "+nameof(PurchaseOrderItemType) +
                   "\r\n,poi.MatlGroup "+nameof(MatlGroup) +
                   "\r\n,poi.Material "+nameof(MaterialCode) +
                   "\r\n,poi.VendMatId "+nameof(VendorMaterialId) +
                   "\r\n,poi.Description "+nameof(Description) +
                   "\r\n,poi.UM "+nameof(UnitOfMeasureAbbrev) +
                   "\r\n,poi.PostToCo "+nameof(PostToCompany) +
                   "\r\n,poi.Loc "+nameof(Location) +
                   "\r\n,poi.Job "+nameof(JobCode) +
                   "\r\n,poi.PhaseGroup "+nameof(PhaseGroup) +
                   "\r\n,poi.Phase "+nameof(PhaseCode) +
                   "\r\n,poi.JCCType "+nameof(CostTypeCode) +
                   "\r\n,poi.Equip "+nameof(EquipmentCode) +
                   "\r\n,poi.CompType "+nameof(CompType) +
                   "\r\n,poi.Component "+nameof(Component) +
                   "\r\n,poi.EMGroup "+nameof(EquipmentMaterialGroup) +
                   "\r\n,poi.CostCode "+nameof(CostCode) +
                   "\r\n,poi.EMCType "+nameof(EquipmentMaterialCostType) +
                   "\r\n,poi.WO "+nameof(WorkOderCode) +
                   "\r\n,poi.WOItem "+nameof(WorkOrderItemNumber) +
                   "\r\n,poi.GLCo "+nameof(GeneralLedgerCompany) +
                   "\r\n,poi.GLAcct "+nameof(GeneralLedgerAccount) +
                   "\r\n,poi.ReqDate "+nameof(ReqDate) +
                   "\r\n,poi.TaxGroup "+nameof(TaxGroup) +
                   "\r\n,poi.TaxCode "+nameof(TaxCode) +
                   "\r\n,poi.TaxType "+nameof(TaxType) +
                   "\r\n,poi.OrigUnits "+nameof(OriginalUnits) +
                   "\r\n,poi.OrigUnitCost "+nameof(OriginalUnitCost) +
                   "\r\n,CASE poi.OrigECM WHEN 'E' THEN 0\r\n" +
                   "  WHEN 'C' THEN 1 \r\n" +
                   "  WHEN 'M' THEN 2\r\n" +
                   $"ELSE 3 END {nameof(OriginalEachHundredThousand)}" +
                   "\r\n,poi.OrigCost "+nameof(OriginalCost) +
                   "\r\n,poi.OrigTax "+nameof(OriginalTax) +
                   "\r\n,poi.CurUnits "+nameof(CurrentUnits) +
                   "\r\n,poi.CurUnitCost "+nameof(CurrentUnitCost) +
                   "\r\n,CASE poi.CurECM WHEN 'E' THEN 0\r\n" +
                   "  WHEN 'C' THEN 1 \r\n" +
                   "  WHEN 'M' THEN 2\r\n" +
                   $"ELSE 3 END {nameof(CurrentEachHundredThousand)}" +
                   "\r\n,poi.CurCost "+nameof(CurrentCost) +
                   "\r\n,poi.CurTax "+nameof(CurrentTax) +
                   "\r\n,poi.RecvdUnits "+nameof(RecvdUnits) +
                   "\r\n,poi.RecvdCost "+nameof(RecvdCost) +
                   "\r\n,poi.BOUnits "+nameof(BackOrderUnits) +
                   "\r\n,poi.BOCost "+nameof(BackOrderCost) +
                   "\r\n,poi.TotalUnits "+nameof(TotalUnits) +
                   "\r\n,poi.TotalCost "+nameof(TotalCost) +
                   "\r\n,poi.TotalTax "+nameof(TotalTax) +
                   "\r\n,poi.InvUnits "+nameof(InvoicedUnits) +
                   "\r\n,poi.InvCost "+nameof(InvoicedCost) +
                   "\r\n,poi.InvTax "+nameof(InvoicedTax) +
                   "\r\n,poi.RemUnits "+nameof(RemainingUnits) +
                   "\r\n,poi.RemCost "+nameof(RemainingCost) +
                   "\r\n,poi.RemTax "+nameof(RemainingTax) +
                   "\r\n,poi.PostedDate "+nameof(PostedDate) +
                   "\r\n,poi.Notes "+nameof(Notes) +
                   "\r\n,poi.RequisitionNum "+nameof(RequisitionNumber) +
                   "\r\n,poi.PayCategory "+nameof(PayCategory) +
                   "\r\n,poi.PayType "+nameof(PayType) +
                   "\r\n,poi.KeyID "+nameof(KeyId) +
                   "\r\n,poi.INCo "+nameof(InvoiceCompany) +
                   "\r\n,poi.EMCo "+nameof(EquipmentMaterialCompany) +
                   "\r\n,poi.JCCo "+nameof(JobCostCompany) +
                   "\r\n,poi.JCCmtdTax "+nameof(JobCostCommitedTax) +
                   "\r\n,poi.JCRemCmtdTax "+nameof(JobCostRemainingCommitedTax)+
                   "\r\n,poi.Supplier "+nameof(SupplierCode) +
                   "\r\n,poi.SupplierGroup "+nameof(SupplierGroup) +
                   "\r\n,poi.TaxRate "+nameof(TaxRate) +
                   "\r\n,poi.GSTRate "+nameof(GSTRate) +
                   "\r\n,poi.InvMiscAmt "+nameof(InvMiscAmt) +
                   "\r\n,CASE poi.RecvYN WHEN 'Y' THEN 1 ELSE 0 END  "+nameof(Recieved)+
                   "\r\n,poi.InUseMth "+nameof(InUseMonth) +
                   "\r\n,poi.InUseBatchId "+nameof(InUseBatchId) +
                   "\r\n,poi.AddedMth "+nameof(AddedMonth) +
                   "\r\n,poi.AddedBatchID "+nameof(AddedBatchId) +
                   "\r\n,poi.SMCo "+nameof(SmCompany) +
                   "\r\n,poi.SMWorkOrder "+nameof(SmWorkOrder) +
                   "\r\n,poi.SMScope "+nameof(SmScope) +
                   "\r\n,poi.SMPhaseGroup "+nameof(SmPhaseGroup) +
                   "\r\n,poi.SMPhase "+nameof(SmPhase) +
                   "\r\n,poi.SMJCCostType "+nameof(SmJcCostType) +
                   "\r\n,poi.SMCostType "+nameof(SmCostType) +
                   "\r\n,po.KeyID "+nameof(PurchaseOrderKeyId) +
                   "\r\n,jp.KeyID "+nameof(JobPhaseKeyId) +
                   "\r\n,ct.KeyID "+nameof(CostTypeKeyId) +
                   "\r\n,po.OrderDate "+nameof(OrderDate) +
                   "\r\nFROM bPOIT poi (NOLOCK)\r\n" +
                   "INNER JOIN bPOHD po (NOLOCK) on po.POCo = poi.POCo AND po.PO = poi.PO \r\n" +
                   "LEFT JOIN bJCJP jp (NOLOCK) ON poi.JCCo = jp.JCCo AND poi.Job = jp.Job AND poi.PhaseGroup = jp.PhaseGroup AND poi.Phase = jp.Phase\r\n" +
                   "LEFT JOIN bJCCT ct (NOLOCK) ON ct.PhaseGroup = poi.PhaseGroup AND ct.CostType = poi.JCCType \r\n" +
                   "WHERE  " + (addJobParameter ? 
                   " (" + string.Join(" OR ",
                        jobCodes.Select(x => $"(poi.POCo = {x.JCCo} AND po.Job = '{x.Job?.ToString().Replace("'", "''")}')")) + ") " : 
                        $" poi.POCo IN @Companies") + (addOrderDateParameter ? " AND po.OrderDate > @MinOrderDate" : "");
        }
    }
}
