/*
 * Declares three row types filled from Viewpoint tables, each with a static SqlQuery whose column
 * aliases match its property names so a by-name mapper such as Dapper can fill the properties
 * directly. The two change order queries filter on @CompanyCode, while the phase cost type query
 * filters on a @PhaseGroups list and joins three lookup tables to supply KeyIDs for its weak
 * foreign references. Single-letter flag columns are turned into 1/0 or enum integers inside the
 * SQL, so the C# side only ever sees bool and enum values. Each Clean property is never selected
 * by a query; its attribute names the raw property it is paired with.
 */
using PriviNia.Core.RecordProcessor;
using PriviNia.Partners.Selrotix.Models.RecordBases;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;


namespace PriviNia.Partners.Selrotix.Models
{
    // --------------------------------------------------------------------------------

    public class PendingChangeOrderItem : ViewpointBaseWithCompany
    {
        #region DB Columns

        /// <summary>
        /// Filled from poi.Project through a literal alias, so renaming this property without
        /// editing the SQL string leaves it unfilled.
        /// </summary>
        public string ProjectCode { get; set; }
        [ViewpointTrimCode(nameof(ProjectCode))]
        public string CleanProjectCode { get; set; }

        /// <summary>
        /// Raw PCOType with no Clean counterpart, unlike the other code columns here.
        /// </summary>
        public string PendChangeOrderType { get; set; }

        public string PendChangeOrderNumber { get; set; }
        [ViewpointTrimCode(nameof(PendChangeOrderNumber))]
        public string CleanPendChangeOrderNumber { get; set; }

        public string PendChangeOrderItem { get; set; }
        [ViewpointTrimCode(nameof(PendChangeOrderItem))]
        public string CleanPendChangeOrderItem { get; set; }

        public string ApprovedChangeOrderNumber { get; set; }
        [ViewpointTrimCode(nameof(ApprovedChangeOrderNumber))]
        public string CleanApprovedChangeOrderNumber { get; set; }

        public string ApprovedChangeOrderItem { get; set; }
        [ViewpointTrimCode(nameof(ApprovedChangeOrderItem))]
        public string CleanApprovedChangeOrderItem { get; set; }

        public string Description { get; set; }

        public string Status { get; set; }

        public DateTime? ApprovedDate { get; set; }

        public string UnitOfMeasureAbbrev { get; set; }

        public decimal Units { get; set; }

        public decimal UnitPrice { get; set; }

        public decimal? PendingAmount { get; set; }

        public decimal? ApprovedAmt { get; set; }

        public int? Issue { get; set; }

        public DateTime? Date1 { get; set; }

        public DateTime? Date2 { get; set; }

        public DateTime? Date3 { get; set; }

        public string ContractNumber { get; set; }
        [ViewpointTrimCode(nameof(ContractNumber))]
        public string CleanContractNumber { get; set; }

        public string ContractItemNumber { get; set; }
        [ViewpointTrimCode(nameof(ContractItemNumber))]
        public string CleanContractItemNumber { get; set; }

        /// <summary>
        /// Set to true only when the column is exactly 'Y'; NULL or any other letter gives false.
        /// </summary>
        public bool Approved { get; set; }

        public string ApprovedBy { get; set; }

        /// <summary>
        /// Comes from ForcePhaseYN under a different name, following the same 'Y'-only rule as
        /// Approved.
        /// </summary>
        public bool SetContractItemToMatchPhase { get; set; }

        /// <summary>
        /// Filled from FixedAmountYN: an item is a calculated total unless the source flag is 'Y'
        /// (a fixed amount).
        /// </summary>
        public bool IsCalculatedTotal { get; set; }

        /// <summary>
        /// Read straight from poi.FixedAmount whatever IsCalculatedTotal holds; the query makes no
        /// link between the two.
        /// </summary>
        public decimal? FixedAmount { get; set; }

        public string Notes { get; set; }

        public string BillGroup { get; set; }

        public int? ChangeDays { get; set; }

        public DateTime? InterfacedDate { get; set; }

        public string ProjectCopy { get; set; }

        public string BudgetNumber { get; set; }

        public string RFIType { get; set; }

        public string RFINumber { get; set; }

        public string InterfacedBy { get; set; }

        #endregion

        public static string SqlQuery()
        {
            // Yes/no columns become 1 only for 'Y'; null or any other letter maps to 0, which
            // Dapper then binds to the bool properties as false. IsCalculatedTotal is the inverse
            // of FixedAmountYN.
            return @"SELECT
poi.PMCo Company
,poi.Project ProjectCode
,poi.PCOType PendChangeOrderType
,poi.PCO PendChangeOrderNumber
,poi.PCOItem PendChangeOrderItem
,poi.ACO ApprovedChangeOrderNumber
,poi.ACOItem ApprovedChangeOrderItem 
,poi.Description
,poi.Status
,poi.ApprovedDate
,poi.UM UnitOfMeasureAbbrev
,poi.Units
,poi.UnitPrice
,poi.PendingAmount
,poi.ApprovedAmt
,poi.Issue
,poi.Date1
,poi.Date2
,poi.Date3
,poi.Contract ContractNumber
,poi.ContractItem ContractItemNumber
,CASE poi.Approved WHEN 'Y' THEN 1 ELSE 0 END Approved
,poi.ApprovedBy
,CASE poi.ForcePhaseYN WHEN 'Y' THEN 1 ELSE 0 END SetContractItemToMatchPhase
,CASE poi.FixedAmountYN WHEN 'Y' THEN 0 ELSE 1 END IsCalculatedTotal
,poi.FixedAmount
,poi.Notes
,poi.BillGroup
,poi.ChangeDays
,poi.InterfacedDate
,poi.ProjectCopy
,poi.BudgetNo BudgetNumber
,poi.RFIType
,poi.RFI RFINumber
,poi.KeyID KeyId
,poi.InterfacedBy
FROM bPMOI poi
WHERE poi.PMCo = @CompanyCode";
        }
    }

    // --------------------------------------------------------------------------------

    public class PendingChangeOrderItemLine : ViewpointBaseWithCompany
    {
        #region DB Columns

        /// <summary>
        /// Same Project column as PendingChangeOrderItem.ProjectCode, under a different property
        /// name, so joining the two types means matching ProjectNumber to ProjectCode.
        /// </summary>
        public string ProjectNumber { get; set; }
        [ViewpointTrimCode(nameof(ProjectNumber))]
        public string CleanProjectNumber { get; set; }

        /// <summary>
        /// Holds the raw PCOType, the same column that PendingChangeOrderItem calls
        /// PendChangeOrderType.
        /// </summary>
        public string PotentialChangeOrderType { get; set; }

        public string PotentialChangeOrderNumber { get; set; }
        [ViewpointTrimCode(nameof(PotentialChangeOrderNumber))]
        public string CleanPotentialChangeOrderNumber { get; set; }

        public string PendChangeOrderItem { get; set; }
        [ViewpointTrimCode(nameof(PendChangeOrderItem))]
        public string CleanPendChangeOrderItem { get; set; }

        public string ApprovedChangeOrderNumber { get; set; }
        [ViewpointTrimCode(nameof(ApprovedChangeOrderNumber))]
        public string CleanApprovedChangeOrderNumber { get; set; }

        public string ApprovedChangeOrderItem { get; set; }
        [ViewpointTrimCode(nameof(ApprovedChangeOrderItem))]
        public string CleanApprovedChangeOrderItem { get; set; }

        public int PhaseGroup { get; set; }

        public string PhaseNumber { get; set; }
        [ViewpointTrimCode(nameof(PhaseNumber))]
        public string CleanPhaseNumber { get; set; }

        public int CostTypeNumber { get; set; }

        public decimal EstUnits { get; set; }

        public string UnitOfMeasureAbbrev { get; set; }

        public decimal UnitHours { get; set; }

        public decimal EstHours { get; set; }

        public decimal HourCost { get; set; }

        public decimal UnitCost { get; set; }

        /// <summary>
        /// Built from the ECM letter. For example, 'C' selects the int of
        /// EachHundredThousand.Hundred, while NULL or an unlisted letter falls back to Each.
        /// </summary>
        public EachHundredThousand EachHundredThousand { get; set; }

        public decimal EstimatedCost { get; set; }

        /// <summary>
        /// Comes from SendYN, and only 'Y' yields true.
        /// </summary>
        public bool SendToAccounting { get; set; }

        public DateTime? InterfacedDate { get; set; }

        public string Notes { get; set; }

        /// <summary>
        /// Its alias is a literal rather than nameof, so a rename here does not update the query.
        /// </summary>
        public bool CreatedFromAddOn { get; set; }

        public decimal DistributedAmount { get; set; }

        public int? VendorGroup { get; set; }

        /// <summary>
        /// PO and subcontract fields are nullable because a line may carry neither kind of purchase
        /// data.
        /// </summary>
        public string PurchaseOrderNumber { get; set; }
        public string SubcontractNumber { get; set; }
        public decimal? PurchaseAmount { get; set; }
        public int? VendorCode { get; set; }
        public int? PoOrSlItemNumber { get; set; }
        public int? SubcontractorChangeOrderNumber { get; set; }
        public int? SubcontractChangeOrderSequence { get; set; }
        public int? PoChangeOrderNumber { get; set; }
        public int? PoCoNumSequence { get; set; }
        public string MaterialCode { get; set; }
        public decimal? PurchaseUnits { get; set; }
        public string PurchaseUnitOfMeasureAbbrev { get; set; }
        public decimal? PurchaseUnitCost { get; set; }
        /// <summary>
        /// Comes from CreateSL; only 'Y' yields true.
        /// </summary>
        public bool CreateSubcontract { get; set; }
        /// <summary>
        /// Like CreatedFromAddOn, its alias is a literal and must be kept in step with the property
        /// name by hand.
        /// </summary>
        public bool FromImport { get; set; }
        #endregion

        /// <summary>
        /// Most aliases use nameof, so a property rename keeps the SQL in step. The enum casts are
        /// placed into the string as integers each time it is built, so renumbering
        /// EachHundredThousand changes the SQL that is sent.
        /// </summary>
        public static string SqlQuery()
        {
            return $@"SELECT 
pol.PMCo {nameof(Company)}
,pol.Project {nameof(ProjectNumber)}
,pol.PCOType {nameof(PotentialChangeOrderType)}
,pol.PCO {nameof(PotentialChangeOrderNumber)}
,pol.PCOItem {nameof(PendChangeOrderItem)}
,pol.ACO {nameof(ApprovedChangeOrderNumber)}
,pol.ACOItem {nameof(ApprovedChangeOrderItem)}
,pol.PhaseGroup
,pol.Phase {nameof(PhaseNumber)}
,pol.CostType {nameof(CostTypeNumber)}
,pol.EstUnits
,pol.UM {nameof(UnitOfMeasureAbbrev)}
,pol.UnitHours
,pol.EstHours
,pol.HourCost
,pol.UnitCost
,CASE pol.ECM WHEN 'E' THEN {(int)EachHundredThousand.Each}
WHEN 'C' THEN {(int)EachHundredThousand.Hundred}
WHEN 'M' THEN {(int)EachHundredThousand.Thousand}
ELSE {(int)EachHundredThousand.Each} END {nameof(EachHundredThousand)}
,pol.EstCost {nameof(EstimatedCost)}
,CASE pol.SendYN WHEN 'Y' THEN 1 ELSE 0 END {nameof(SendToAccounting)}
,pol.InterfacedDate
,pol.Notes
,pol.KeyID {nameof(KeyId)}
,CASE pol.CreatedFromAddOn WHEN 'Y' THEN 1 ELSE 0 END CreatedFromAddOn
,pol.DistributedAmt {nameof(DistributedAmount)}
,pol.VendorGroup
,pol.PO {nameof(PurchaseOrderNumber)}
,pol.Subcontract {nameof(SubcontractNumber)}
,pol.PurchaseAmt {nameof(PurchaseAmount)}
,pol.Vendor {nameof(VendorCode)}
,pol.POSLItem {nameof(PoOrSlItemNumber)}
,pol.SubCO {nameof(SubcontractorChangeOrderNumber)}
,pol.SubCOSeq {nameof(SubcontractChangeOrderSequence)}
,pol.POCONum {nameof(PoChangeOrderNumber)}
,pol.POCONumSeq {nameof(PoCoNumSequence)}
,pol.MaterialCode
,pol.PurchaseUnits
,pol.PurchaseUM {nameof(PurchaseUnitOfMeasureAbbrev)}
,pol.PurchaseUnitCost
,CASE pol.CreateSL WHEN 'Y' THEN 1 ELSE 0 END {nameof(CreateSubcontract)}
,CASE pol.FromImport WHEN 'Y' THEN 1 ELSE 0 END FromImport
FROM bPMOL pol
WHERE pol.PMCo = @CompanyCode";
        }
    }

    // --------------------------------------------------------------------------------

    public class PhaseCostType : ViewpointRecordBaseNoKeyId
    {
        #region DB Columns

        /// <summary>
        /// PhaseGroup, PhaseNumber and CostTypeReferenceNumber fill positions 2 to 4 of the
        /// composite index IX_VPRecordConstraint and together identify a record.
        /// </summary>
        [Index("IX_VPRecordConstraint", 2)]
        [UniqueIdentifier]
        public int PhaseGroup { get; set; }

        /// <summary>
        /// Capped at 20 characters and required, so a null or longer phase code breaks the column
        /// rule.
        /// </summary>
        [Index("IX_VPRecordConstraint", 3)]
        [UniqueIdentifier]
        [MaxLength(20)]
        [Required]
        public string PhaseNumber { get; set; }

        /// <summary>
        /// Renamed this because Dapper Contribs "Get" Functions actually use cost type as the key
        /// </summary>
        [Index("IX_VPRecordConstraint", 4)]
        [UniqueIdentifier]
        public int CostTypeReferenceNumber { get; set; }

        /// <summary>
        /// Decoded in SqlQuery: 'O' gives PercentOMatic, 'Y' gives PercentComplete, and any other
        /// value, NULL included, gives AmountComplete.
        /// </summary>
        public BillFlag BillFlag { get; set; }

        /// <summary>
        /// Defaults the other way from the Y/N flags elsewhere in this file: only 'N' gives false,
        /// and NULL or any other letter gives true.
        /// </summary>
        public bool ItemUnitFlag { get; set; }

        public bool PhaseUnitFlag { get; set; }

        public string UnitOfMeasureAbbrev { get; set; }
        #endregion

        #region Associations

        /// <summary>
        /// The query fills it with the KeyID of the joined bJCPM row. PhaseSdbId is not selected,
        /// so it stays null until set outside SqlQuery.
        /// </summary>
        [ViewpointWeakForeignEntity(typeof(Phase))]
        public int? PhaseKeyId { get; set; }
        public int? PhaseSdbId { get; set; }

        [ForeignKey(nameof(PhaseSdbId))]
        public virtual Phase Phase { get; set; }
        #endregion

        #region Associations

        /// <summary>
        /// Taken from bHQUM, which is joined on the UM code alone, without a phase group.
        /// </summary>
        [ViewpointWeakForeignEntity(typeof(UnitOfMeasure))]
        public int? UnitOfMeasureKeyId { get; set; }

        public int? UnitOfMeasureSdbId { get; set; }

        [ForeignKey(nameof(UnitOfMeasureSdbId))]
        public UnitOfMeasure UnitOfMeasure {get;set;}
        #endregion

        #region Associations

        /// <summary>
        /// Taken from bJCCT, which is joined on both PhaseGroup and CostType.
        /// </summary>
        [ViewpointWeakForeignEntity(typeof(CostType))]
        public int? CostTypeKeyId { get; set; }

        public int? CostTypeSdbId { get; set; }

        [ForeignKey(nameof(CostTypeSdbId))]
        public virtual CostType CostType { get; set; }
        #endregion

        public static string SqlQuery()
        {
            return $@"SELECT 
pct.[PhaseGroup]
,pct.[Phase] PhaseNumber
,pct.[CostType] CostTypeReferenceNumber
,CASE pct.[BillFlag] WHEN 'O' THEN {(int)BillFlag.PercentOMatic}
WHEN 'Y' THEN {(int)BillFlag.PercentComplete}
ELSE {(int)BillFlag.AmountComplete} END BillFlag
,pct.[UM] UnitOfMeasureAbbrev
,CASE pct.[ItemUnitFlag] WHEN 'N' THEN 0 ELSE 1 END ItemUnitFlag
,CASE pct.[PhaseUnitFlag] WHEN 'N' THEN 0 ELSE 1 END PhaseUnitFlag
,p.KeyID PhaseKeyId
,uom.KeyID UnitOfMeasureKeyId
,ct.KeyID CostTypeKeyId
FROM [bJCPC] pct
INNER JOIN bJCPM p on p.PhaseGroup = pct.PhaseGroup AND p.Phase = pct.Phase
INNER JOIN bJCCT ct on ct.PhaseGroup = pct.PhaseGroup AND ct.CostType = pct.CostType 
INNER JOIN bHQUM uom on uom.UM = pct.UM
WHERE pct.PhaseGroup IN @PhaseGroups";
        }
    }
}
