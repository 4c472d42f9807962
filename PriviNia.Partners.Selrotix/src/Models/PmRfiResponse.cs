using System.ComponentModel.DataAnnotations;
using System;
using System.ComponentModel.DataAnnotations.Schema;
using PriviNia.Partners.Selrotix.Models.RecordBases;

namespace PriviNia.Partners.Selrotix.Models
{
	/// <summary>
	/// One response to an RFI, tied to its parent through RFIID, which is the parent's KeyID, and
	/// not through project and RFI number. The receiving firm and contact come from the ToFirm and
	/// ToContact columns.
	/// </summary>
	public class PmRfiResponse : ViewpointBaseWithCompany
	{
		public int Sequence { get; set; }

		public int DisplayOrder { get; set; }
		
		/// <summary>
		/// Filled from the Send flag: true only when Send is 'Y'.
		/// </summary>
		public bool IsSent { get; set; }

		public DateTime? DateRequired { get; set; }

		public int? VendorGroup { get; set; }

		public string Notes { get; set; }

		public DateTime? LastDate { get; set; }

		[Required]
		public string LastBy { get; set; }

		public string ProjectNumber { get; set; }

		[Required]
		public string RFIType { get; set; }

		public string RFINumber { get; set; }

		public string Status { get; set; }

		public DateTime? DateSent { get; set; }
		
		public DateTime? DateReceived { get; set; }

		[Required]
		public RfiResponseType Type { get; set; }

		public int? RespondFirmCode { get; set; }

		public int? RespondContactCode { get; set; }

		public int? ToFirmCode { get; set; }

		public int? ToContactCode { get; set; }

		/// <summary>
		/// Gets or sets the fk/navigation property to the Firm entity.
		/// </summary>
		[ViewpointWeakForeignEntity(typeof(Firm), TargetNavigationProperty = nameof(RecievingFirm))]
		[NotMapped]
		public int? RecievingFirmKeyId { get; set; }

		/// <summary>
		/// Gets or sets the target Firm navigation property.
		/// </summary>
		[ForeignKey(nameof(RecievingFirmSdbId))]
		public Firm RecievingFirm { get; set; }

		/// <summary>
		/// Gets or sets the Firm primary key.
		/// </summary>
		public int? RecievingFirmSdbId { get; set; }

		/// <summary>
		/// Gets or sets the fk/navigation property to the PmFirmContact entity.
		/// </summary>
		[ViewpointWeakForeignEntity(typeof(PmFirmContact), TargetNavigationProperty = nameof(RecievingContact))]
		[NotMapped]
		public int? RecievingContactKeyId { get; set; }

		/// <summary>
		/// Gets or sets the target PmFirmContact navigation property.
		/// </summary>
		[ForeignKey(nameof(RecievingContactSdbId))]
		public PmFirmContact RecievingContact { get; set; }

		/// <summary>
		/// Gets or sets the PmFirmContact primary key.
		/// </summary>
		public int? RecievingContactSdbId { get; set; }

		/// <summary>
		/// Gets or sets the Firm primary key.
		/// </summary>
		public int? RespondFirmSdbId { get; set; }

		/// <summary>
		/// Gets or sets the fk/navigation property to the Firm entity.
		/// </summary>
		[ViewpointWeakForeignEntity(typeof(Firm), TargetNavigationProperty = nameof(RespondingFirm))]
		[NotMapped]
		public int? RespondFirmKeyId { get; set; }
		
		/// <summary>
		/// Gets or sets the target Firm navigation property.
		/// </summary>
		[ForeignKey(nameof(RespondFirmSdbId))]
		public Firm RespondingFirm { get; set; }

		/// <summary>
		/// Gets or sets the PmFirmContact primary key.
		/// </summary>
		public int? RespondContactSdbId { get; set; }

		/// <summary>
		/// Gets or sets the fk/navigation property to the PmFirmContact entity.
		/// </summary>
		[ViewpointWeakForeignEntity(typeof(PmFirmContact), TargetNavigationProperty = nameof(RespondingContact))]
		[NotMapped]
		public int? RespondContactKeyId { get; set; }

		/// <summary>
		/// Gets or sets the target PmFirmContact navigation property.
		/// </summary>
		[ForeignKey(nameof(RespondContactSdbId))]
		public PmFirmContact RespondingContact { get; set; }

		/// <summary>
		/// Gets or sets the fk/navigation property to the PmRequestForInfo entity.
		/// </summary>
		[ViewpointWeakForeignEntity(typeof(PmRequestForInfo))]
		[NotMapped]
		public int RfiKeyId { get; set; }

		/// <summary>
		/// Gets or sets the target PmRequestForInfo navigation property.
		/// </summary>
		[ForeignKey(nameof(RfiSdbId))]
		public PmRequestForInfo ParentRfi { get; set; }

		/// <summary>
		/// Gets or sets the PmRequestForInfo primary key.
		/// </summary>
		public int RfiSdbId { get; set; }

		public static string SqlQuery()
		{
			// Type is turned into a number to bind to RfiResponseType: 'Reply' is 0, 'Final' is 1,
			// 'Forward' is 2. Any other text, including null, also becomes 0, so it reads the same
			// as Reply. If the enum values change, this mapping must change with them.
			return $@"SELECT
       rr.[KeyID] KeyId
      ,rr.[Seq] Sequence
      ,rr.[DisplayOrder]
      ,CASE WHEN rr.[Send] = 'Y' THEN 1 ELSE 0 END IsSent
      ,rr.[DateRequired]
      ,rr.[VendorGroup]
      ,rr.[RespondFirm] RespondFirmCode
      ,rr.[RespondContact] RespondContactCode
      ,rr.[Notes]
      ,rr.[LastDate]
      ,rr.[LastBy]
      ,rr.[RFIID] RFIKeyId
      ,rr.[PMCo] Company
      ,rr.[Project] ProjectNumber
      ,rr.[RFIType]
      ,rr.[RFI] RFINumber
      ,rr.[Status]
      ,rr.[DateSent]
      ,rr.[ToFirm] ToFirmCode
      ,rr.[ToContact] ToContactCode
      ,rr.[DateReceived]
      ,CASE rr.[Type] WHEN 'Reply' THEN 0
WHEN 'Final' THEN 1
WHEN 'Forward' THEN 2
ELSE 0 END [Type]
,f.KeyID RespondFirmKeyId
,resf.KeyID RecievingFirmKeyId
,acf.KeyID RespondContactKeyId
,rcf.KeyID RecievingContactKeyId
    FROM vPMRFIResponse rr
INNER JOIN bPMRI rfi ON rfi.KeyID = rr.RFIID AND rfi.PMCo = rr.PMCo
LEFT JOIN bPMFM f ON f.VendorGroup = rr.VendorGroup AND rr.RespondFirm = f.FirmNumber
LEFT JOIN bPMFM resf ON resf.VendorGroup = rr.VendorGroup AND rr.ToFirm = resf.FirmNumber
LEFT JOIN bPMPM acf ON acf.VendorGroup = rr.VendorGroup AND rr.RespondContact = acf.ContactCode AND rr.RespondFirm = acf.FirmNumber
LEFT JOIN bPMPM rcf ON rcf.VendorGroup = rr.VendorGroup AND rr.ToContact = rcf.ContactCode AND rr.ToFirm = rcf.FirmNumber
    WHERE rr.PMCo IN @Companies";
		}
	}
}
