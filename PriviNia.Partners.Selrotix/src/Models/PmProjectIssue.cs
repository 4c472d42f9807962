using PriviNia.Partners.Selrotix.Models.RecordBases;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Partners.Selrotix.Models
{
	/// <summary>
	/// An issue on a project. The initiator and the related contact are looked up by group, firm
	/// number and contact code, so a contact code alone cannot identify a contact.
	/// </summary>
	public class PmProjectIssue : ViewpointBaseWithCompany
	{
		public int Job_ServiceDbId { get; set; }

		[ForeignKey(nameof(Job_ServiceDbId))]
		public virtual Job Job { get; set; }

		public string ProjectNumber { get; set; }

		public int Issue { get; set; }

		public string Description { get; set; }

		public DateTime DateInitiated { get; set; }

		public int? VendorGroup { get; set; }

		public int? FirmNumber { get; set; }
        
		/// <summary>
		/// Filled from Initiator. It is also used as the contact code of the initiating contact
		/// within FirmNumber.
		/// </summary>
		public int? InitiatingEmployeeCode { get; set; }

		public int? MasterIssue { get; set; }

		public DateTime? DateResolved { get; set; }

		public int Status { get; set; }

		public string Notes { get; set; }

		public string Type { get; set; }

		public string IssueInfo { get; set; }

		public string Reference { get; set; }

		public bool CostImpactYN { get; set; }

		public decimal? CostImpact { get; set; }

		public bool DaysImpactYN { get; set; }

		public int? DaysImpact { get; set; }

		/// <summary>
		/// Firm number of the related firm; RelatedFirmContactCode is a contact within that firm.
		/// </summary>
		public int? RelatedFirmCode { get; set; }

		public int? RelatedFirmContactCode { get; set; }

		public decimal? ROMImpact { get; set; }

		public bool ROMImpactYN { get; set; }

		public string DescImpact { get; set; }

		/// <summary>
		/// Gets or sets the fk/navigation property to the Job entity.
		/// </summary>
		[ViewpointWeakForeignEntity(typeof(Job))]
		[NotMapped]
		public int JobKeyId { get; set; }
		
		/// <summary>
		/// Gets or sets the fk/navigation property to the PmFirmContact entity.
		/// </summary>
		[ViewpointWeakForeignEntity(typeof(PmFirmContact), TargetNavigationProperty = nameof(InitiatorFirmContact))]
		[NotMapped]
		public int? InitiatorKeyId { get; set; }

		/// <summary>
		/// Gets or sets the PmFirmContact primary key.
		/// </summary>
		public int? InitiatorSdbId { get; set; }

		/// <summary>
		/// Gets or sets the target PmFirmContact navigation property.
		/// </summary>
		[ForeignKey(nameof(InitiatorSdbId))]
		public PmFirmContact InitiatorFirmContact { get; set; }

		/// <summary>
		/// Gets or sets the fk/navigation property to the PmFirmContact entity.
		/// </summary>
		[ViewpointWeakForeignEntity(typeof(PmFirmContact), TargetNavigationProperty = nameof(RelatedContact))]
		[NotMapped]
		public int? RelatedContactKeyId { get; set; }

		/// <summary>
		/// Gets or sets the PmFirmContact primary key.
		/// </summary>
		public int? RelatedContactSdbId { get; set; }

		/// <summary>
		/// Gets or sets the target PmFirmContact navigation property.
		/// </summary>
		[ForeignKey(nameof(RelatedContactSdbId))]
		public PmFirmContact RelatedContact { get; set; }

		/// <summary>
		/// Gets or sets the fk/navigation property to the Firm entity.
		/// </summary>
		[ViewpointWeakForeignEntity(typeof(Firm), TargetNavigationProperty = nameof(Firm))]
		[NotMapped]
		public int? FirmKeyId { get; set; }

		/// <summary>
		/// Gets or sets the Firm primary key.
		/// </summary>
		public int? FirmSdbId { get; set; }

		/// <summary>
		/// Gets or sets the target Firm navigation property.
		/// </summary>
		[ForeignKey(nameof(FirmSdbId))]
		public Firm Firm { get; set; }

		/// <summary>
		/// Gets or sets the fk/navigation property to the Firm entity.
		/// </summary>
		[ViewpointWeakForeignEntity(typeof(Firm), TargetNavigationProperty = nameof(RelatedFirm))]
		[NotMapped]
		public int? RelatedFirmKeyId { get; set; }

		/// <summary>
		/// Gets or sets the Firm primary key.
		/// </summary>
		public int? RelatedFirmSdbId { get; set; }

		/// <summary>
		/// Gets or sets the target Firm navigation property.
		/// </summary>
		[ForeignKey(nameof(RelatedFirmSdbId))]
		public Firm RelatedFirm { get; set; }

		public static string SqlQuery()
		{
			// Only the job join is INNER; the contact and firm joins are LEFT, so their key ids
			// come back null when the issue names no firm or contact, or a code does not match.
			// This is why those properties are nullable.
			return $@"SELECT 
i.PMCo Company
,i.Project ProjectNumber
,i.Issue
,i.Description
,i.DateInitiated
,i.VendorGroup
,i.FirmNumber
,i.Initiator InitiatingEmployeeCode
,i.MasterIssue
,i.DateResolved
,i.Status
,i.Notes
,i.KeyID KeyId
,i.Type
,i.IssueInfo
,i.Reference
,CASE WHEN i.CostImpactYN = 'Y' THEN 1 ELSE 0 END CostImpactYN
,i.CostImpact
,CASE WHEN i.DaysImpactYN = 'Y' THEN 1 ELSE 0 END DaysImpactYN
,i.DaysImpact
,i.RelatedFirm RelatedFirmCode
,i.RelatedFirmContact RelatedFirmContactCode
,i.ROMImpact
,CASE WHEN i.ROMImpactYN = 'Y' THEN 1 ELSE 0 END ROMImpactYN
,i.DescImpact
,j.KeyID JobKeyId
,pc.KeyID InitiatorKeyId
,rpc.KeyID RelatedContactKeyId
,pf.KeyID FirmKeyId
,rpf.KeyID RelatedFirmKeyId
FROM bPMIM i
INNER JOIN bJCJM j ON i.PMCo = j.JCCo AND i.Project = j.Job
LEFT JOIN bPMPM pc ON i.VendorGroup = pc.VendorGroup AND i.FirmNumber = pc.FirmNumber AND i.Initiator = pc.ContactCode
LEFT JOIN bPMPM rpc ON i.VendorGroup = rpc.VendorGroup AND i.RelatedFirm = rpc.FirmNumber AND i.RelatedFirmContact = rpc.ContactCode
LEFT JOIN bPMFM pf ON i.VendorGroup = pf.VendorGroup AND i.FirmNumber = pf.FirmNumber
LEFT JOIN bPMFM rpf ON i.VendorGroup = rpf.VendorGroup AND i.RelatedFirm = rpf.FirmNumber
WHERE i.PMCo = @CompanyCode";
		}
	}
}
