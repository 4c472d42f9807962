/*
 * Subcontract line record that SqlQuery loads from bPMSL for the companies in @Companies. Each
 * referenced entity appears as a pair: a KeyId read from the joined table's KeyID, and an SdbId
 * that is the foreign key for the navigation property beside it. Several KeyIds are NotMapped, so
 * they live only in memory and are not stored as columns. The query also turns Y/N and code
 * columns into 1/0 numbers for the bool and enum properties.
 */
using PriviNia.Partners.Selrotix.Models.RecordBases;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Partners.Selrotix.Models
{
	public class PMSubcontractItem : ViewpointBaseWithCompany
	{
		public string ProjectCode { get; set; }
		/// <summary>
		/// The attribute names ProjectCode through nameof, so renaming that property keeps the link
		/// checked by the compiler.
		/// </summary>
		[ViewpointTrimCode(nameof(ProjectCode))]
		public string CleanProjectCode { get; set; }
		/// <summary>
		/// Filled from the number that SqlQuery yields: 0 when the source code is 'O', and 1 for
		/// any other value.
		/// </summary>
		public SubContractItemRecordType RecordType { get; set; }
		/// <summary>
		/// Holds the raw cost type number. The navigation is named CostTypeModel because a class
		/// cannot have two members named CostType.
		/// </summary>
		public int? CostType { get; set; }

		//PCO
		public string PCOType { get; set; }
		public string PCO { get; set; }
		[ViewpointTrimCode(nameof(PCO))]
		public string CleanPCO { get; set; }

		public int PhaseGroup { get; set; }
		public string Phase { get; set; }
		[ViewpointTrimCode(nameof(Phase))]
		public string CleanPhase { get; set; }

		public int VendorGroup { get; set; }
		public int? VendorCode { get; set; }
		public int SubcontractCompany { get; set; }
		public string SubcontractNumber { get; set; }
		public int? SubcontractItemNumber { get; set; }
		public string SubcontractItemDescription { get; set; }

		public SubContractItemType SubcontractItemType { get; set; }
		public decimal Amount { get; set; }
		public string Notes { get; set; }
		public decimal? Units { get; set; }
		public decimal? UnitCost { get; set; }
		public string UnitOfMeasureAbbrev { get; set; }
		public int? Sequence { get; set; }
		public string PotentialChangeItem { get; set; }
		public string ApprovedChangeOrderNumber { get; set; }
		[ViewpointTrimCode(nameof(ApprovedChangeOrderNumber))]
		public string CleanApprovedChangeOrderNumber { get; set; }
		public string ApprovedChangeItem { get; set; }
		[ViewpointTrimCode(nameof(ApprovedChangeItem))]
		public string CleanApprovedChangeItem { get; set; }
		public int? AddOnCode { get; set; }
		public decimal? AddOnPercentage { get; set; }
		public int? SubcontractorChangeOrderNumber { get; set; }
		public decimal? WorkCompleteRetPercentage { get; set; }
		public decimal? StoreMaterialsRetPercentage { get; set; }
		public int? SupplierCode { get; set; }

		public DateTime? InterfaceDate { get; set; }
		/// <summary>
		/// Nullable, yet SqlQuery always yields 1 or 0 for this, IntFlag and IncludePCO, because
		/// each CASE ends in ELSE 0.
		/// </summary>
		public bool? SendFlag { get; set; }
		public DateTime? SubcontractApprovalMonth { get; set; }
		public int? ApprovalTransactionNumber { get; set; }
		/// <summary>
		/// 1 only when the source flag is 'I'; every other value, NULL included, gives 0.
		/// </summary>
		public bool? IntFlag { get; set; }
		public TaxType TaxType { get; set; }
		public string TaxCode { get; set; }
		public int? TaxGroup { get; set; }
		public bool? IncludePCO { get; set; }

		/// <summary>
		/// Non-nullable because bJCJM is joined with INNER JOIN, so a line without a matching
		/// company and project is left out of the result.
		/// </summary>
		[ViewpointWeakForeignEntity(typeof(Job))]
		[NotMapped]
		public int JobKeyId { get; set; }
		public int JobSdbId { get; set; }
		[ForeignKey(nameof(JobSdbId))]
		public Job Job { get; set; }
		/// <summary>
		/// The other lookups use LEFT JOIN, so their KeyIds are nullable and come back null when no
		/// matching row exists, such as a line with no phase.
		/// </summary>
		[ViewpointWeakForeignEntity(typeof(JobPhase))]
		[NotMapped]
		public int? JobPhaseKeyId { get; set; }
		public int? JobPhaseSdbId { get; set; }
		[ForeignKey(nameof(JobPhaseSdbId))]
		public JobPhase JobPhase { get; set; }
		/// <summary>
		/// Named PhaseMaster because the string property Phase already uses that member name.
		/// </summary>
		[ViewpointWeakForeignEntity(typeof(Phase))]
		[NotMapped]
		public int? PhaseMasterKeyId { get; set; }
		public int? PhaseMasterSdbId { get; set; }
		[ForeignKey(nameof(PhaseMasterSdbId))]
		public Phase PhaseMaster { get; set; }
		[ViewpointWeakForeignEntity(typeof(Subcontract))]
		[NotMapped]
		public int? SubcontractKeyId { get; set; }
		public int? SubcontractSdbId { get; set; }
		[ForeignKey(nameof(SubcontractSdbId))]
		public Subcontract Subcontract { get; set; }
		[ViewpointWeakForeignEntity(typeof(PMSubcontractChangeOrder))]
		[NotMapped]
		public int? SubcontractChangeOrderKeyId { get; set; }
		public int? SubcontractChangeOrderSdbId { get; set; }
		[ForeignKey(nameof(SubcontractChangeOrderSdbId))]
		public PMSubcontractChangeOrder SubcontractChangeOrder { get; set; }
		[ViewpointWeakForeignEntity(typeof(UnitOfMeasure))]
		public int? UnitOfMeasureKeyId { get; set; }
		public int? UnitOfMeasureSdbId { get; set; }
		[ForeignKey(nameof(UnitOfMeasureSdbId))]
		public UnitOfMeasure UnitOfMeasure { get; set; }
		[ViewpointWeakForeignEntity(typeof(Vendor), TargetNavigationProperty = nameof(Vendor))]
		[NotMapped]
		public int? VendorKeyId { get; set; }
		public int? VendorSdbId { get; set; }
		[ForeignKey(nameof(VendorSdbId))]
		public Vendor Vendor { get; set; }
		[ViewpointWeakForeignEntity(typeof(CostType))]
		public int? CostTypeKeyId { get; set; }
		public int? CostTypeSdbId { get; set; }
		[ForeignKey(nameof(CostTypeSdbId))]
		public CostType CostTypeModel { get; set; }

		public static string SqlQuery()
		{
			// bSLHD is matched on company, project and subcontract number, and bJCCT on phase
			// group and cost type. If any of those keys is NULL, that lookup gets a null KeyId.
			return string.Format(@"SELECT
 sl.PMCo Company
,sl.Project ProjectCode
,sl.PCOType
,sl.PCO
,sl.PhaseGroup
,sl.Phase Phase
,sl.CostType
,sl.VendorGroup
,sl.Vendor VendorCode
,sl.SLCo SubcontractCompany
,sl.SL SubcontractNumber
,sl.SLItem SubcontractItemNumber
,sl.SLItemDescription SubcontractItemDescription
,sl.SLItemType SubcontractItemType
,sl.Amount
,sl.Notes
,sl.KeyID
,sl.Units
,sl.UnitCost
,sl.UM UnitOfMeasureAbbrev
,sl.Seq Sequence
,sl.PCOItem PotentialChangeItem
,sl.ACO ApprovedChangeOrderNumber
,sl.ACOItem ApprovedChangeItem
,sl.SLAddon AddOnCode
,sl.SLAddonPct AddOnPercentage
,sl.SubCO SubcontractorChangeOrderNumber
,sl.WCRetgPct WorkCompleteRetPercentage
,sl.SMRetgPct StoreMaterialsRetPercentage
,sl.Supplier SupplierCode
,sl.InterfaceDate
,CASE WHEN sl.SendFlag = 'Y' THEN 1 ELSE 0 END SendFlag
,sl.SLMth SubcontractApprovalMonth
,sl.SLTrans ApprovalTransactionNumber
,CASE sl.IntFlag WHEN 'I' THEN 1 ELSE 0 END IntFlag
,sl.TaxType
,sl.TaxCode
,sl.TaxGroup
,CASE WHEN sl.IncludePCO = 'Y' THEN 1 ELSE 0 END IncludePCO
,CASE sl.RecordType 
WHEN 'O' 
THEN {0} 
ELSE {1} END RecordType
,c.KeyID JobKeyId
,jp.KeyID JobPhaseKeyId
,sh.KeyID SubcontractKeyId
,v.KeyID VendorKeyId
,ct.KeyID CostTypeKeyId
FROM bPMSL sl
LEFT JOIN bJCCT ct ON ct.PhaseGroup = sl.PhaseGroup AND ct.CostType = sl.CostType 
LEFT JOIN bSLHD sh ON sh.JCCo = sl.PMCo AND sh.Job = sl.Project AND sh.SL = sl.SL
LEFT JOIN bAPVM v on v.Vendor = sl.Vendor AND v.VendorGroup = sl.VendorGroup
INNER JOIN bJCJM c ON sl.PMCo = c.JCCo AND sl.Project = c.Job
LEFT JOIN bJCJP jp ON sl.PMCo = jp.JCCo AND sl.Project = jp.Job AND sl.PhaseGroup = jp.PhaseGroup AND sl.Phase = jp.Phase
WHERE sl.PMCo IN @Companies", 0, 1);
		}
	}
}
