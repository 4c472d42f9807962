/*
 * Represents a subcontract header joined to its job and vendor, and builds the SQL that loads
 * headers from bSLHD. The query returns the Viewpoint keys JobKeyId and VendorKeyId, which are not
 * mapped. The SdbId columns hold the local keys for Job, Vendor and the optional insurance
 * coverage. Rows are filtered either by a companies parameter or by an explicit list of job codes.
 */
using PriviNia.Partners.Selrotix.Models.RecordBases;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Partners.Selrotix.Models
{
    /// <summary>
    /// SubContract Generic object derived from 
    /// </summary>
    public class Subcontract : ViewpointBaseWithCompany
    {
        public string ProjectCode { get; set; }
        [ViewpointTrimCode("ProjectCode")]
        public string CleanProjectCode { get; set; }
        public int SubcontractCompany { get; set; }
        public string SubcontractNumber { get; set; }
        public int JobCompany { get; set; }
        public string ComplianceGroup { get; set; }
        public string JobCode { get; set; }
        [ViewpointTrimCode("JobCode")]
        public string CleanJobCode { get; set; }
        public string Description { get; set; }
        public int VendorGroup { get; set; }
        public int VendorCode { get; set; }
        public string PayTerms { get; set; }
        public SubcontractStatus Status { get; set; }
        public SubcontractMaxRetainageOption MaxRetainageOption { get; set; }
        public decimal MaxRetainagePercent { get; set; }
        public decimal MaxRetainageAmount { get; set; }
        public DateTime? StartDate { get; set; }
        public bool Approved { get; set; }
        public string Notes { get; set; }
        public string Inclusions { get; set; }
        public string Exclusions { get; set; }
        /// <summary>
        /// Key column for relating back to a job in viewpoint
        /// </summary>
        [ViewpointWeakForeignEntity(typeof(Job))]
        [NotMapped]
        public int JobKeyId { get; set; }
        /// <summary>
        /// Job is reached through JobSdbId rather than JobKeyId, which only carries the Viewpoint
        /// key read from j.KeyID.
        /// </summary>
        [ForeignKey("JobSdbId")]
        public virtual Job Job { get; set; }
        public int JobSdbId { get; set; }

        /// <summary>
        /// Key column for relating back to a vendor in viewpoint
        /// </summary>
        [ViewpointWeakForeignEntity(typeof(Vendor))]
        [NotMapped]
        public int VendorKeyId { get; set; }
        [ForeignKey("VendorSdbId")]
        public virtual Vendor Vendor { get; set; }
        public int VendorSdbId { get; set; }
        /// <summary>
        /// Bonus property (could be any user defined insurance requirements)
        /// </summary>
        public string InsuranceSetId { get; set; }

        [ForeignKey("VendorInsuranceCoverageSdbId")]
        public VendorInsuranceCoverage VendorInsuranceCoverage { get; set; }
        /// <summary>
        /// This key is nullable, so a subcontract may have no insurance coverage link.
        /// </summary>
        public int? VendorInsuranceCoverageSdbId { get; set; }
        /// <summary>
        /// Send to frontier date
        /// </summary>
        public DateTime? BatchDate { get; set; }
        public static string SqlQuery(string udInsSetColName = null, bool addJobParameter = false, IEnumerable<JobFilterParameters> jobCodes = null)
        {
            // Column aliases match property names, and CompGroup uses nameof so that renaming
            // ComplianceGroup keeps its alias in step. The MaxRetgOpt codes P and A become 303 and
            // 202, and any other code becomes 101; these numbers are read into the
            // MaxRetainageOption enum.
            string query =
$@"SELECT
 s.JCCo Company
,s.Job ProjectCode
,s.SLCo SubcontractCompany
,s.SL SubcontractNumber
,s.JCCo JobCompany
,s.Job JobCode
,s.Description
,s.VendorGroup
,s.Vendor VendorCode
,s.PayTerms
,s.Status
,s.CompGroup {nameof(ComplianceGroup)}
,s.OrigDate StartDate
,s.MaxRetgPct MaxRetainagePercent
,s.MaxRetgAmt MaxRetainageAmount
,CASE WHEN s.Approved = 'Y' THEN 1 ELSE 0 END Approved
,CASE s.MaxRetgOpt
WHEN 'P' THEN 303
WHEN 'A' THEN 202
ELSE 101 END MaxRetainageOption
,s.KeyID
,s.Notes
,j.KeyID JobKeyId
,v.KeyID VendorKeyId
";

            if (udInsSetColName != null)
            {
                // The column name is placed inside brackets with each ] doubled, so a name like
                // a]b becomes [a]]b]. When no name is given, the query returns no InsuranceSetId
                // column.
                query += ", s.[" + udInsSetColName.Replace("]", "]]") + "] InsuranceSetId";
            }

            query += @" FROM bSLHD s (NOLOCK) 
            INNER JOIN bAPVM v (NOLOCK) on v.Vendor = s.Vendor AND v.VendorGroup = s.VendorGroup
            INNER JOIN bJCJM j (NOLOCK) on j.JCCo = s.JCCo AND j.Job = s.Job
            WHERE ";
            // With addJobParameter set, the filter ORs together one group per job code and doubles
            // any quotes in the job text, so JCCo 1 and job AB'C give (s.SLCo = 1 AND s.JCCo = 1
            // AND s.Job = 'AB''C'). Otherwise it keeps rows whose JCCo equals SLCo and whose SLCo
            // is in @Companies.
            query += addJobParameter ? " (" + String.Join(" OR ", jobCodes.Select(x => $"(s.SLCo = {x.JCCo} AND s.JCCo = {x.JCCo} AND s.Job = '{x.Job?.Replace("'", "''")}')")) + ") " :
                                        "  s.JCCo = s.SLCo AND s.SLCo IN @Companies ";
            return query;
        }

        /// <summary>
        /// Starts as an empty list, so items can be added without a null check.
        /// </summary>
        public virtual ICollection<SubcontractItem> SubcontractItems { get; set; } = new List<SubcontractItem>();
    }
}
