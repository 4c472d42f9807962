using PriviNia.Partners.Selrotix.Models.RecordBases;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Partners.Selrotix.Models
{
	/// <summary>
	/// A firm on a project; the project number is matched to the job number within the same
	/// company.
	/// </summary>
	public class PmProjectFirm : ViewpointBaseWithCompany
	{
		public string ProjectNumber { get; set; }

		public int Sequence { get; set; }

		public int VendorGroup { get; set; }

		public int FirmNumber { get; set; }

		/// <summary>
		/// Filled from ContactCode in the source table.
		/// </summary>
		public int ContactId { get; set; }

		public string Description { get; set; }

		public string Notes { get; set; }

		public bool PortalSiteAccess { get; set; }

		public bool EmailOption { get; set; }

		public bool InviteTo4PRequested { get; set; }

		/// <summary>
		/// Gets or sets the fk/navigation property to the Firm entity.
		/// </summary>
		[ViewpointWeakForeignEntity(typeof(Firm))]
        [NotMapped]
		public int FirmKeyId { get; set; }

		/// <summary>
		/// Gets or sets the Firm primary key.
		/// </summary>
		public int SdbFirmId { get; set; }

		/// <summary>
		/// Gets or sets the target Firm navigation property.
		/// </summary>
		[ForeignKey(nameof(SdbFirmId))]
		public Firm Firm { get; set; }

		/// <summary>
		/// Gets or sets the fk/navigation property to the Job entity.
		/// </summary>
		[ViewpointWeakForeignEntity(typeof(Job))]
        [NotMapped]
		public int JobKeyId { get; set; }

		/// <summary>
		/// Gets or sets the Job primary key.
		/// </summary>
		public int SdbJobId { get; set; }

		/// <summary>
		/// Gets or sets the target Job navigation property.
		/// </summary>
		[ForeignKey(nameof(SdbJobId))]
		public Job Job { get; set; }

		public static string SqlQuery()
		{
			// The INNER JOINs keep only rows whose firm and job both exist, so FirmKeyId and
			// JobKeyId are always filled. @Companies is a list parameter expanded by Dapper.
			return $@"SELECT 
pf.PMCo Company,
pf.Project ProjectNumber,
pf.Seq Sequence,
pf.VendorGroup,
pf.FirmNumber,
pf.ContactCode ContactId,
pf.Description,
pf.Notes,
CASE WHEN pf.PortalSiteAccess = 'Y' THEN 1 ELSE 0 END PortalSiteAccess,
pf.KeyID KeyId,
CASE WHEN pf.EmailOption = 'Y' THEN 1 ELSE 0 END EmailOption,
CASE WHEN pf.InviteTo4PRequested = 'Y' THEN 1 ELSE 0 END InviteTo4PRequested,
f.KeyID FirmKeyId, 
j.KeyID JobKeyId
FROM bPMPF pf
INNER JOIN bPMFM f ON pf.VendorGroup = f.VendorGroup AND pf.[FirmNumber] = f.[FirmNumber]
INNER JOIN bJCJM j ON pf.PMCo = j.JCCo AND pf.[Project] = j.[Job]  
WHERE pf.PMCo IN @Companies";
		}
	}
}
