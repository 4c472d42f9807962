/*
 * Submittal record whose SqlQuery reads bPMSM rows for the companies in @Companies and adds the
 * KeyID of the job each row belongs to. Company, KeyId and JobKeyId come from aliased columns,
 * while JobSdbId is the foreign key behind the Job navigation.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using PriviNia.Partners.Selrotix.Models.RecordBases;

namespace PriviNia.Partners.Selrotix.Models
{
	public class Submittal
		: ViewpointBaseWithCompany
	{
		public string ProjectNumber { get; set; }
		public string SubmittalCode { get; set; }
		public string SubmittalType { get; set; }
		public int? Rev { get; set; }
		public string Description { get; set; }
		public int? PhaseGroup { get; set; }
		public string PhaseCode { get; set; }
		public int? Issue { get; set; }
		public string Status { get; set; }
		public int? VendorGroup { get; set; }
		public int? ResponsibleFirm { get; set; }
		public int? ResponsiblePerson { get; set; }
		public int? SubFirm { get; set; }
		public int? SubContact { get; set; }
		public int? ArchEngFirm { get; set; }
		public int? ArchEngContact { get; set; }
		public DateTime? DateReqd { get; set; }
		public DateTime? DateRecd { get; set; }
		public string Notes { get; set; }
		public string SpecNumber { get; set; }
		public string UniqueAttchID { get; set; }

		/// <summary>
		/// Nullable, but the query fills it for every returned row, since the INNER JOIN on project
		/// and company drops submittals with no matching job.
		/// </summary>
		[ViewpointWeakForeignEntity(typeof(Job))]
		public int? JobKeyId { get; set; }
		[ForeignKey(nameof(JobSdbId))]
		public Job Job { get; set; }
		public int? JobSdbId { get; set; }

		/// <summary>
		/// UniqueAttchID is cast to nvarchar(max) so its value reaches the string property as text.
		/// </summary>
		public static string SqlQuery => @"SELECT
        s.[PMCo] Company
      ,s.[Project] ProjectNumber
      ,s.[Submittal] SubmittalCode
      ,s.[SubmittalType]
      ,s.[Rev]
      ,s.[Description]
      ,s.[PhaseGroup]
      ,s.[Phase] PhaseCode
      ,s.[Issue]
      ,s.[Status]
      ,s.[VendorGroup]
      ,s.[ResponsibleFirm]
      ,s.[ResponsiblePerson]
      ,s.[SubFirm]
      ,s.[SubContact]
      ,s.[ArchEngFirm]
      ,s.[ArchEngContact]
      ,s.[DateReqd]
      ,s.[DateRecd]
      ,s.[ActivityDate]
    ,CAST(s.[UniqueAttchID] as nvarchar(max)) UniqueAttchID
      ,s.[Notes]
      ,s.[SpecNumber]
      ,s.[KeyID] KeyId
       ,j.KeyID JobKeyId
        FROM bPMSM s
INNER JOIN bJCJM j on j.Job = s.Project AND j.JCCo = s.PMCo
WHERE s.PMCo IN @Companies";
	}
}
