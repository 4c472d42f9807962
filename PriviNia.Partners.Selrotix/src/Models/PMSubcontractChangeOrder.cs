/*
 * Holds one project-management subcontract change order for a single company, with SqlQuery
 * supplying the SELECT a caller runs to fill it. The column aliases are literal text and must
 * match the property names here, so renaming a property means editing the query too. Each row is
 * joined to its job master and subcontract header, and the KeyID of each lands in JobKeyId and
 * SubcontractKeyId.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using Dapper;
using PriviNia.Core.ApiClient;
using PriviNia.Core.RecordProcessor;
using PriviNia.Partners.Selrotix.Models.RecordBases;
using static PriviNia.Partners.Selrotix.Models.RecordBases.ViewpointTrimCodeAttribute;

namespace PriviNia.Partners.Selrotix.Models
{
    public class PMSubcontractChangeOrder : ViewpointBaseWithCompany
    {
        public string ProjectNumber { get; set; }
        /// <summary>
        /// The query selects no column for this property; the attribute names ProjectNumber as its
        /// source.
        /// </summary>
        [ViewpointTrimCode(nameof(ProjectNumber))]
        public string CleanProjectNumber { get; set; }
        public int SubcontractChangeOrderCode { get; set; }
        public string Description { get; set; }
        public DateTime? Date { get; set; }
        public string Status { get; set; }
        public string Reference { get; set; }
        public int SubcontractCompany { get; set; }
        public string SubcontractNumber { get; set; }
        public string Details { get; set; }
        public bool ReadyForAcctg { get; set; }
        public string ApprovedBy { get; set; }
        public string Notes { get; set; }
        public DateTime? DateSent { get; set; }
        public DateTime? DateDueBack { get; set; }
        public DateTime? DateReceived { get; set; }
        public DateTime? DateApproved { get; set; }
        public string DocType { get; set; }
        /// <summary>
        /// NotMapped keeps this out of the entity mapping. Only SubcontractSdbId and the
        /// Subcontract navigation below are stored relations.
        /// </summary>
        [NotMapped, ViewpointWeakForeignEntity(typeof(Subcontract))]
        public int? SubcontractKeyId { get; set; }
        public int? SubcontractSdbId { get; set; }
        [ForeignKey(nameof(SubcontractSdbId))]
        public Subcontract Subcontract { get; set; }
        [NotMapped, ViewpointWeakForeignEntity(typeof(Job))]
        public int JobKeyId { get; set; }
        [ForeignKey(nameof(JobSdbId))]
        public Job Job { get; set; }
        public int JobSdbId { get; set; }

        public static string SqlQuery()
        {
            return "SELECT \r\n"+
"subCo.PMCo Company\r\n"+
",subCo.Project ProjectNumber\r\n"+
",subCo.SubCO SubcontractChangeOrderCode\r\n"+
",subCo.Description\r\n"+
",subCo.Date\r\n"+
",subCo.Status\r\n"+
",subCo.Reference\r\n"+
",subCo.SLCo SubcontractCompany\r\n"+
",subCo.SL SubcontractNumber\r\n"+
",subCo.Details\r\n"+
",CASE subCo.ReadyForAcctg WHEN 'Y' THEN 1 ELSE 0 END ReadyForAcctg\r\n"+
",subCo.ApprovedBy\r\n"+
",subCo.Notes\r\n"+
",subCo.KeyID KeyId\r\n"+
",subCo.DateSent\r\n"+
",subCo.DateDueBack\r\n"+
",subCo.DateReceived\r\n"+
",subCo.DateApproved\r\n"+
",subCo.DocType\r\n"+
",sub.KeyID SubcontractKeyId \r\n"+
",j.KeyID JobKeyId\r\n"+
"FROM vPMSubcontractCO subCo\r\n"+
"INNER JOIN bJCJM j ON j.JCCo = subCo.PMCo AND j.Job = subCo.Project\r\n"+
"INNER JOIN bSLHD sub ON sub.SLCo = subCo.SLCo AND sub.SL = subCo.SL\r\n"+
"WHERE subCo.PMCo = @CompanyCode";

        }
    }
}
