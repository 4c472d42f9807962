/*
 * Describes one purchase-order item row of bPMMF and supplies the SQL that loads such rows.
 * SqlQuery aliases each selected column with the nameof text of a property, so a Dapper query maps
 * every column onto the property of the same name, and CASE expressions turn single-letter flags
 * into enum or bool values. For each related record, the query returns its KeyID into a not-mapped
 * KeyId property. A separate SdbId property and a navigation property carry that relation in the
 * entity model. The Clean properties are never selected; each carries an attribute naming the raw
 * property it is tied to.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.Validation;
using Dapper;
using PriviNia.Core;
using PriviNia.Core.Extensions;
using PriviNia.Core.RecordProcessor;
using PriviNia.Partners.Selrotix.Models.RecordBases;
using Dapper.Contrib.Extensions;

namespace PriviNia.Partners.Selrotix.Models
{
    [Obsolete("We no longer use the PM Module for Purchase Orders they are instead read and written directly into the PO Module")]
    public class PMPurchaseOrderItem : ViewpointBaseWithCompany
    {    
        public string JobCode { get; set; }
        /// <summary>
        /// Not filled by SqlQuery. The attribute ties it to JobCode, and the other Clean properties
        /// below follow the same pattern with their own source names.
        /// </summary>
        [ViewpointTrimCode("JobCode")]
        public string CleanJobCode { get; set; }
        public int Sequence { get; set; }
        /// <summary>
        /// Filled by a CASE on RecordType: 'O' gives Original, and every other value, NULL
        /// included, gives Change, so a loaded row never holds any third value.
        /// </summary>
        public PurchaseItemRecordType RecordType { get; set; }
        public string PendingChangeOrderType { get; set; }
        public string PendingChangeOrder { get; set; }
        [ViewpointTrimCode("PendingChangeOrder")]
        public string CleanPendingChangeOrder { get; set; }
        public string PendingChangeOrderItem { get; set; }
        [ViewpointTrimCode("PendingChangeOrderItem")]
        public string CleanPendingChangeOrderItem { get; set; }
        public string ApprovedChangeOrder { get; set; }
        [ViewpointTrimCode("ApprovedChangeOrder")]
        public string CleanApprovedChangeOrder { get; set; }
        public string ApprovedChangeOrderItem { get; set; }
        [ViewpointTrimCode("ApprovedChangeOrderItem")]
        public string CleanApprovedChangeOrderItem { get; set; }
        public int? MaterialGroup { get; set; }
        public string MaterialCode { get; set; }
        public string VendorMaterialId { get; set; }
        public string MaterialDescription { get; set; }
        public int? PhaseGroup { get; set; }
        public string PhaseCode { get; set; }
        [ViewpointTrimCode("PhaseCode")]
        public string CleanPhaseCode { get; set; }
        public int? CostTypeCode { get; set; }
        public string MaterialOption { get; set; }
        public int? VendorGroup { get; set; }
        public int? VendorCode { get; set; }
        public int? PurchaseOrderCompany { get; set; }
        public string PurchaseOrderNumber { get; set; }
        public int? PurchaseOrderItemNumber { get; set; }
        /// <summary>
        /// Read from RecvYN, where only 'Y' yields true and 'N', NULL or any other letter yields
        /// false. SendFlag below follows the same rule.
        /// </summary>
        public bool Recieved { get; set; }
        public string Location { get; set; }
        public string MaterialOrder { get; set; }
        public int? MaterialOrderItem { get; set; }
        public string UnitOfMeasure { get; set; }
        public decimal Units { get; set; }
        public decimal UnitCost { get; set; }
        /// <summary>
        /// Mapped from ECM: 'E', 'C' and 'M' give Each, Hundred and Thousand, and anything else,
        /// NULL included, gives the Null member. For example, ECM 'C' loads as Hundred.
        /// </summary>
        public EachHundredThousand ItemCountBy { get; set; }
        public decimal Amount { get; set; }
        public DateTime? RequiredDate { get; set; }
        public DateTime? InterfaceDate { get; set; }
        public int? TaxGroup { get; set; }
        public string TaxCode { get; set; }
        public int? TaxType { get; set; }
        public bool SendFlag { get; set; }
        public string Notes { get; set; }
        public string RequisitionNumber { get; set; }
        public int? MaterialSalesCompany { get; set; }
        public string Quote { get; set; }
        public int? InventoryCompany { get; set; }
        public int? RequisitionLine { get; set; }
        public string InterfacedFlag { get; set; }
        public int? PurchaseOrderTransaction { get; set; }
        public DateTime? PurchaseOrderBatchMonth { get; set; }
        public int? Supplier { get; set; }
        public int? PurchaseOrderChangeOrderNumber { get; set; }
        /// <summary>
        /// KeyID of the joined bPOHD header. It is not mapped, so it exists only in memory after
        /// the load, while PurchaseOrderSdbId below holds the mapped foreign key.
        /// </summary>
        [ViewpointWeakForeignEntity(typeof(PurchaseOrder))]
        [NotMapped]
        public int? PurchaseOrderKeyId { get; set; }
        [ForeignKey(nameof(PurchaseOrderSdbId))]
        public PurchaseOrder PurchaseOrder { get; set; }
        public int? PurchaseOrderSdbId { get; set; }
        /// <summary>
        /// Comes from a LEFT JOIN on company, PO and change-order number. It stays null when no
        /// change order matches, which includes every item whose POCONum is NULL, since NULL never
        /// equals NULL in a join.
        /// </summary>
        [ViewpointWeakForeignEntity(typeof(PMPurchaseOrderChangeOrder))]
        [NotMapped]
        public int? PurchaseOrderChangeOrderKeyId { get; set; }
        [ForeignKey(nameof(PurchaseOrderChangeOrderSdbId))]
        public PMPurchaseOrderChangeOrder PurchaseOrderChangeOrder { get; set; }
        public int? PurchaseOrderChangeOrderSdbId { get; set; }
        /// <summary>
        /// Loaded through an INNER JOIN on company, project, phase group and phase, so an item with
        /// no matching job phase is left out of the results entirely.
        /// </summary>
        [ViewpointWeakForeignEntity(typeof(JobPhase))]
        [NotMapped]
        public int? JobPhaseKeyId { get; set; }
        public int? JobPhaseSdbId { get; set; }
        [ForeignKey(nameof(JobPhaseSdbId))]
        public JobPhase JobPhase { get; set; }
        /// <summary>
        /// Also an INNER JOIN, matched on phase group and cost type only, so items whose cost type
        /// has no bJCCT row are dropped.
        /// </summary>
        [ViewpointWeakForeignEntity(typeof(CostType))]
        [NotMapped]
        public int? CostTypeKeyId { get; set; }

        public int? CostTypeSdbId { get; set; }
        [ForeignKey(nameof(CostTypeSdbId))]
        public CostType CostType { get; set; }
        /// <summary>
        /// LEFT JOIN on vendor and vendor group, so it is null when the item names no vendor or no
        /// vendor matches.
        /// </summary>
        [ViewpointWeakForeignEntity(typeof(Vendor))]
        [NotMapped]
        public int? VendorKeyId { get; set; }

        public int? VendorSdbId { get; set; }
        [ForeignKey(nameof(VendorSdbId))]
        public Vendor Vendor { get; set; }

        /// <summary>
        /// Returns only the SELECT text. The caller must pass a Companies parameter holding a list
        /// of company numbers, which Dapper expands into one parameter per element inside the IN
        /// list.
        /// </summary>
        public static string SqlQuery()
        {
            // Only items whose PO header, job phase and cost type all exist come back, because
            // those three joins are INNER. Renaming a property changes its nameof alias with it,
            // but hand-editing an alias alone breaks the mapping for that column.
            return
                $@"SELECT 
 poi.[PMCo] {nameof(Company)}
,poi.[Project] {nameof(JobCode)}
,poi.[Seq] {nameof(Sequence)}
,CASE poi.[RecordType] 
WHEN 'O' THEN {(int) PurchaseItemRecordType.Original}
ELSE {(int) PurchaseItemRecordType.Change} END {nameof(RecordType)}
,poi.[PCOType] {nameof(PendingChangeOrderType)}
,poi.[PCO] {nameof(PendingChangeOrder)}
,poi.[PCOItem] {nameof(PendingChangeOrderItem)}
,poi.[ACO] {nameof(ApprovedChangeOrder)}
,poi.[ACOItem] {nameof(ApprovedChangeOrderItem)}
,poi.[MaterialGroup]
,poi.[MaterialCode]
,poi.[VendMatId] {nameof(VendorMaterialId)}
,poi.[MtlDescription] {nameof(MaterialDescription)}
,poi.[PhaseGroup]
,poi.[Phase] {nameof(PhaseCode)}
,poi.[CostType] {nameof(CostTypeCode)}
,poi.[MaterialOption]
,poi.[VendorGroup]
,poi.[Vendor] {nameof(VendorCode)}
,poi.[POCo] {nameof(PurchaseOrderCompany)}
,poi.[PO] {nameof(PurchaseOrderNumber)}
,poi.[POItem] {nameof(PurchaseOrderItemNumber)}
,CASE poi.[RecvYN] WHEN 'Y' THEN 1 ELSE 0 END {nameof(Recieved)}
,poi.[Location]
,poi.[MO] {nameof(MaterialOrder)}
,poi.[MOItem] {nameof(MaterialOrderItem)}
,poi.[UM] {nameof(UnitOfMeasure)}
,poi.[Units]
,poi.[UnitCost]
,CASE poi.[ECM] WHEN 'E' THEN {(int) EachHundredThousand.Each}
  WHEN 'C' THEN {(int) EachHundredThousand.Hundred} 
  WHEN 'M' THEN {(int) EachHundredThousand.Thousand}
ELSE {(int) EachHundredThousand.Null} END {nameof(ItemCountBy)}
,poi.[Amount]
,poi.[ReqDate] {nameof(RequiredDate)}
,poi.[InterfaceDate]
,poi.[TaxGroup]
,poi.[TaxCode]
,poi.[TaxType]
,CASE poi.[SendFlag] WHEN 'Y' THEN 1 ELSE 0 END {nameof(SendFlag)} 
,poi.[Notes]
,poi.[RequisitionNum] {nameof(RequisitionNumber)}
,poi.[MSCo] {nameof(MaterialSalesCompany)}
,poi.[Quote]
,poi.[INCo] {nameof(InventoryCompany)}
,poi.[RQLine] {nameof(RequisitionLine)}
,poi.[IntFlag] {nameof(InterfacedFlag)}
,poi.[KeyID] {nameof(KeyId)}
,poi.[POTrans] {nameof(PurchaseOrderTransaction)}
,poi.[POMth] {nameof(PurchaseOrderBatchMonth)}
,poi.[Supplier]
,poi.[POCONum] {nameof(PurchaseOrderChangeOrderNumber)}
,jp.KeyID {nameof(JobPhaseKeyId)}
,po.KeyID {nameof(PurchaseOrderKeyId)}
,ct.KeyID {nameof(CostTypeKeyId)}
,v.KeyID {nameof(VendorKeyId)}
,pco.KeyID {nameof(PurchaseOrderChangeOrderKeyId)}
  FROM bPMMF poi
INNER JOIN bPOHD po on po.POCo = poi.POCo AND po.PO = poi.PO
INNER JOIN bJCJP jp ON poi.PMCo = jp.JCCo AND poi.Project = jp.Job AND poi.PhaseGroup = jp.PhaseGroup AND poi.Phase = jp.Phase
INNER JOIN bJCCT ct ON ct.PhaseGroup = poi.PhaseGroup AND ct.CostType = poi.CostType 
LEFT JOIN vPMPOCO pco ON pco.POCo = poi.POCo AND pco.PO = poi.PO AND pco.POCONum = poi.POCONum
LEFT JOIN bAPVM v on v.Vendor = poi.Vendor AND v.VendorGroup = poi.VendorGroup
WHERE poi.PMCo IN @Companies";
        }
    }
}
