using PriviNia.Partners.Selrotix.Models.RecordBases;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Partners.Selrotix.Models
{
	/// <summary>
	/// A request for information on a project. Each of the responding, responsible and requesting
	/// roles holds a raw firm code and contact code plus the source key ids that the links are set
	/// from.
	/// </summary>
	public class PmRequestForInfo : ViewpointBaseWithCompany
	{
		public int Job_ServiceDbId { get; set; }

		[ForeignKey(nameof(Job_ServiceDbId))]
		public virtual Job Job { get; set; }

		public string RFIType { get; set; }

		public string RFINumber { get; set; }

		public string ProjectNumber { get; set; }

		public string Subject { get; set; }

		public DateTime RFIDate { get; set; }

		public int? Issue { get; set; }

		public string Status { get; set; }

		public string Submittal { get; set; }

		public string Drawing { get; set; }

		public string Addendum { get; set; }

		public string SpecSec { get; set; }

		public string ScheduleNo { get; set; }

		/// <summary>
		/// Filled from VendorGroup; the contact and firm joins are scoped by this group.
		/// </summary>
		public int? Group { get; set; }

		public string Notes { get; set; }

		public string Response { get; set; }

		public DateTime? DateDue { get; set; }

		public string ImpactDesc { get; set; }

		public int? ImpactDays { get; set; }

		public decimal? ImpactCosts { get; set; }

		public decimal? ImpactPrice { get; set; }

		public DateTime? DateSent { get; set; }

		public DateTime? DateRecd { get; set; }

		public string PrefMethod { get; set; }

		public string InfoRequested { get; set; }

		public bool ImpactDaysYN { get; set; }

		public bool ImpactCostsYN { get; set; }

		public bool ImpactPriceYN { get; set; }

		public string Suggestion { get; set; }

		public string Reference { get; set; }

		public string UniqueAttchID { get; set; }
		
		/// <summary>
		/// Gets or sets the target Firm navigation property.
		/// </summary>
		[ForeignKey(nameof(RespondingFirmSdbId))]
		public Firm RespondingFirm { get; set; }

		/// <summary>
		/// Gets or sets the fk/navigation property to the Firm entity.
		/// </summary>
		[ViewpointWeakForeignEntity(typeof(Firm), TargetNavigationProperty = nameof(RespondingFirm))]
		[NotMapped]
		public int? RespondingFirmKeyId { get; set; }

		/// <summary>
		/// Gets or sets the Firm primary key.
		/// </summary>
		public int? RespondingFirmSdbId { get; set; }

		/// <summary>
		/// Filled from RespondFirm; RespondingContactCode comes from RespondContact.
		/// </summary>
		public int? RespondingFirmCode { get; set; }

		/// <summary>
		/// Gets or sets the target PmFirmContact navigation property.
		/// </summary>
		[ForeignKey(nameof(RespondingContactSdbId))]
		public PmFirmContact RespondingContact { get; set; }

		/// <summary>
		/// Gets or sets the fk/navigation property to the PmFirmContact entity.
		/// </summary>
		[ViewpointWeakForeignEntity(typeof(PmFirmContact), TargetNavigationProperty = nameof(RespondingContact))]
		[NotMapped]
		public int? RespondingContactKeyId { get; set; }

		/// <summary>
		/// Gets or sets the PmFirmContact primary key.
		/// </summary>
		public int? RespondingContactSdbId { get; set; }

		public int? RespondingContactCode { get; set; }
		
		/// <summary>
		/// Gets or sets the target Firm navigation property.
		/// </summary>
		[ForeignKey(nameof(ResponsibleFirmSdbId))]
		public Firm ResponsibleFirm { get; set; }

		/// <summary>
		/// Gets or sets the Firm primary key.
		/// </summary>
		public int? ResponsibleFirmSdbId { get; set; }

		/// <summary>
		/// Gets or sets the fk/navigation property to the Firm entity.
		/// </summary>
		[ViewpointWeakForeignEntity(typeof(Firm), TargetNavigationProperty = nameof(ResponsibleFirm))]
		[NotMapped]
		public int? ResponsibleFirmKeyId { get; set; }

		public int? ResponsibleFirmCode { get; set; }

		/// <summary>
		/// Gets or sets the target PmFirmContact navigation property.
		/// </summary>
		[ForeignKey(nameof(ResponsibleContactSdbId))]
		public PmFirmContact ResponsibleContact { get; set; }

		/// <summary>
		/// Gets or sets the PmFirmContact primary key.
		/// </summary>
		public int? ResponsibleContactSdbId { get; set; }

		/// <summary>
		/// Gets or sets the fk/navigation property to the PmFirmContact entity.
		/// </summary>
		[ViewpointWeakForeignEntity(typeof(PmFirmContact), TargetNavigationProperty = nameof(ResponsibleContact))]
		[NotMapped]
		public int? ResponsibleContactKeyId { get; set; }

		/// <summary>
		/// Filled from ResponsiblePerson and read as a contact code within ResponsibleFirmCode.
		/// </summary>
		public int? ResponsibleContactCode { get; set; }

		/// <summary>
		/// Gets or sets the target Firm navigation property.
		/// </summary>
		[ForeignKey(nameof(RequestingFirmSdbId))]
		public Firm RequestingFirm { get; set; }

		/// <summary>
		/// Gets or sets the Firm primary key.
		/// </summary>
		public int? RequestingFirmSdbId { get; set; }

		/// <summary>
		/// Gets or sets the fk/navigation property to the Firm entity.
		/// </summary>
		[ViewpointWeakForeignEntity(typeof(Firm), TargetNavigationProperty = nameof(RequestingFirm))]
		[NotMapped]
		public int? RequestingFirmKeyId { get; set; }

		/// <summary>
		/// Filled from ReqFirm; RequestingContactCode comes from ReqContact.
		/// </summary>
		public int? RequestingFirmCode { get; set; }

		/// <summary>
		/// Gets or sets the target PmFirmContact navigation property.
		/// </summary>
		[ForeignKey(nameof(RequestingContactSdbId))]
		public PmFirmContact RequestingContact { get; set; }

		/// <summary>
		/// Gets or sets the PmFirmContact primary key.
		/// </summary>
		public int? RequestingContactSdbId { get; set; }

		/// <summary>
		/// Gets or sets the fk/navigation property to the PmFirmContact entity.
		/// </summary>
		[ViewpointWeakForeignEntity(typeof(PmFirmContact), TargetNavigationProperty = nameof(RequestingContact))]
		[NotMapped]
		public int? RequestingContactKeyId { get; set; }

		public int? RequestingContactCode { get; set; }

		/// <summary>
		/// Gets or sets the fk/navigation property to the Job entity.
		/// </summary>
		[ViewpointWeakForeignEntity(typeof(Job))]
		[NotMapped]
		public int JobKeyId { get; set; }

		public static string SqlQuery()
		{
			// Each firm and contact role gets its own join alias. A contact join matches on group,
			// contact code and the firm of the same role, so moving a code column into the wrong
			// role breaks the link in silence. Every role join is LEFT and gives null when a code
			// is empty or has no match; only the job join drops rows.
			return $@"SELECT 
r.PMCo Company
,r.Project ProjectNumber
,r.RFIType
,r.RFI RFINumber
,r.[Subject]
,r.RFIDate
,r.Issue
,r.[Status]
,r.Submittal
,r.Drawing
,r.Addendum
,r.SpecSec
,r.ScheduleNo
,r.VendorGroup [Group]
,r.ResponsibleFirm ResponsibleFirmCode
,r.ResponsiblePerson ResponsibleContactCode
,r.ReqFirm RequestingFirmCode
,r.ReqContact RequestingContactCode
,r.Notes
,r.Response
,r.DateDue
,r.ImpactDesc
,r.ImpactDays
,r.ImpactCosts
,r.ImpactPrice
,r.RespondFirm RespondingFirmCode
,r.RespondContact RespondingContactCode
,r.DateSent
,r.DateRecd
,CAST(r.[UniqueAttchID] as nvarchar(max)) UniqueAttchID
,r.PrefMethod
,r.InfoRequested
,r.KeyID KeyId
,CASE WHEN r.ImpactDaysYN = 'Y' THEN 1 ELSE 0 END ImpactDaysYN
,CASE WHEN r.ImpactCostsYN = 'Y' THEN 1 ELSE 0 END ImpactCostsYN
,CASE WHEN r.ImpactPriceYN = 'Y' THEN 1 ELSE 0 END ImpactPriceYN
,r.Suggestion
,r.Reference
,j.KeyID JobKeyId
,f.KeyID RespondingFirmKeyId
,rf.KeyID RequestingFirmKeyId
,resf.KeyID ResponsibleFirmKeyId
,acf.KeyID ResponsibleContactKeyId
,rcf.KeyID RequestingContactKeyId
,resprf.KeyID RespondingContactKeyId
FROM bPMRI r 
INNER JOIN bJCJM j ON r.PMCo = j.JCCo AND r.[Project] = j.[Job]
LEFT JOIN bPMFM rf ON rf.VendorGroup = r.VendorGroup AND r.ReqFirm = rf.FirmNumber
LEFT JOIN bPMFM f ON f.VendorGroup = r.VendorGroup AND r.RespondFirm = f.FirmNumber
LEFT JOIN bPMFM resf ON resf.VendorGroup = r.VendorGroup AND r.ResponsibleFirm = resf.FirmNumber
LEFT JOIN bPMPM acf ON acf.VendorGroup = r.VendorGroup AND r.ResponsiblePerson = acf.ContactCode AND r.ResponsibleFirm = acf.FirmNumber
LEFT JOIN bPMPM rcf ON rcf.VendorGroup = r.VendorGroup AND r.ReqContact = rcf.ContactCode AND r.ReqFirm = rcf.FirmNumber
LEFT JOIN bPMPM resprf ON resprf.VendorGroup = r.VendorGroup AND r.RespondContact = resprf.ContactCode AND r.RespondFirm = resprf.FirmNumber
WHERE r.PMCo IN @Companies";
		}
	}
}
