/*
 * Models project drawing log headers and their revisions, each read by a raw SQL query for the
 * single company passed as @CompanyCode. Both queries inner-join bJCJM on company and project to
 * produce JobKeyId, a NotMapped value tagged as a weak foreign key to Job. Job_ServiceDbId is the
 * non-nullable key behind the Job navigation, so under Entity Framework conventions every row
 * needs a job.
 */
using PriviNia.Core.RecordProcessor;
using PriviNia.Partners.Selrotix.Models.RecordBases;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Partners.Selrotix.Models
{
    public class PmDrawingLogRevision : ViewpointBaseWithCompany
    {
        /// <summary>
        /// The revision query returns no column with this name, so the value does not come from
        /// bPMDR; MaxLength caps it at 60 characters.
        /// </summary>
        [MaxLength(60)]
        [DoNotUpdate]
        public string DrawingLogDescription { get; set; }

        public int Job_ServiceDbId { get; set; }
        [ForeignKey(nameof(Job_ServiceDbId))]
        public virtual Job Job { get; set; }
        public string Project { get; set; }
        public string DrawingType { get; set; }
        public string Drawing { get; set; }
        public string Revision { get; set; }
        public DateTime? RevisionDate { get; set; }
        public string Status { get; set; }
        public string Notes { get; set; }
        public string Description { get; set; }
        public int? Issue { get; set; }
        [ViewpointWeakForeignEntity(typeof(Job))]
        [NotMapped]
        public int JobKeyId { get; set; }

        /// <summary>
        /// Aliases Rev to Revision and PMCo to Company so the columns match the property names.
        /// Revisions whose project has no bJCJM job in the same company are dropped by the inner
        /// join.
        /// </summary>
        public static string SqlQuery() =>
            @"SELECT 
dlr.PMCo Company
,dlr.Project
,dlr.DrawingType
,dlr.Drawing
,dlr.Rev Revision
,dlr.RevisionDate
,dlr.Status
,dlr.Notes
,dlr.Description
,dlr.KeyID KeyId
,dlr.Issue
,j.KeyID JobKeyId
FROM bPMDR dlr
INNER JOIN bJCJM j ON dlr.PMCo = j.JCCo AND dlr.Project = j.Job
WHERE dlr.PMCo = @CompanyCode";
    }



    public class PmDrawingLog : ViewpointBaseWithCompany
    {
        public int Job_ServiceDbId { get; set; }
        [ForeignKey(nameof(Job_ServiceDbId))]
        public Job Job { get; set; }
        /// <summary>
        /// Named ProjectNumber here, while the revision model keeps Project, so the header query
        /// aliases dl.Project to match.
        /// </summary>
        public string ProjectNumber { get; set; }
        public string DrawingType { get; set; }
        public string Drawing { get; set; }
        public DateTime? DateIssued { get; set; }
        public string Status { get; set; }
        public string Notes { get; set; }
        public string Description { get; set; }
        public int? Issue { get; set; }

        [ViewpointWeakForeignEntity(typeof(Job))]
        [NotMapped]
        public int JobKeyId { get; set; }

        /// <summary>
        /// This query selects j.KeyID as JobKeyId, so the weak foreign key to Job can resolve.
        /// The join still drops drawings that have no matching job.
        /// </summary>
        public static string SqlQuery() =>
            @"SELECT 
dl.PMCo Company
,dl.Project ProjectNumber
,dl.DrawingType
,dl.Drawing
,dl.DateIssued
,dl.Status
,dl.Notes
,dl.Description
,dl.KeyID KeyId
,dl.Issue 
,j.KeyID JobKeyId
FROM bPMDG dl
INNER JOIN bJCJM j ON dl.PMCo = j.JCCo AND dl.Project = j.Job
WHERE dl.PMCo = @CompanyCode";


    }
}
