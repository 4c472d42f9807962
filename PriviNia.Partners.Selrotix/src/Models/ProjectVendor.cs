using System.ComponentModel.DataAnnotations.Schema;
using PriviNia.Partners.Selrotix.Models.RecordBases;

namespace PriviNia.Partners.Selrotix.Models
{
    /// <summary>
    /// A vendor working on a job: each project firm (bPMPF) whose firm (bPMFM) is an AP vendor
    /// gives the pair of that job and vendor. It has no KeyID of its own; the two KeyIDs identify
    /// it.
    /// </summary>
    public class ProjectVendor : ViewpointRecordBaseNoKeyId
    {
        [ViewpointWeakForeignEntity(typeof(Vendor))]
        [NotMapped]
        public int VendorKeyId { get; set; }
        public int SdbVendorId { get; set; }
        [ForeignKey(nameof(SdbVendorId))]
        public Vendor Vendor { get; set; }

        [ViewpointWeakForeignEntity(typeof(Job))]
        [NotMapped]
        public int JobKeyId { get; set; }
        public int SdbJobId { get; set; }
        [ForeignKey(nameof(SdbJobId))]
        public Job Job { get; set; }

        public static string SqlQuery()
        {
            // DISTINCT, because one vendor may stand on a project as several firms.
            return @"SELECT DISTINCT
j.KeyID JobKeyId,
v.KeyID VendorKeyId
FROM bPMPF pf
INNER JOIN bPMFM f ON pf.VendorGroup = f.VendorGroup AND pf.FirmNumber = f.FirmNumber
INNER JOIN bAPVM v ON v.VendorGroup = f.VendorGroup AND v.Vendor = f.Vendor
INNER JOIN bJCJM j ON pf.PMCo = j.JCCo AND pf.Project = j.Job
WHERE pf.PMCo IN @Companies";
        }
    }
}
