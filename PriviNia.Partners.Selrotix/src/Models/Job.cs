using PriviNia.Core.Contracts;
using PriviNia.Partners.Selrotix.Models.RecordBases;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;

namespace PriviNia.Partners.Selrotix.Models
{
    /// <summary>This class provides methods and properties expected in all service related classes.</summary>
    [DependentOn(typeof(Customer))]
    public class Job : ViewpointBaseWithCompany
    {
        /// <summary>
        /// [Job code of job from bJCJM] data will be translated in this field.
        /// </summary>
        public string JobCode { get; set; }

        /// <summary>
        /// [Job code of job from bJCJM] data will be translated in this field.
        /// </summary>
        [ViewpointTrimCode(nameof(JobCode))] public string CleanJobCode { get; set; }

        /// <summary>
        /// [Description of the job phase from bJCJM] data will be loaded in this field.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// [Contract of job from bJCJM] data will be translated in this field.
        /// </summary>
        public string ContractCode { get; set; }

        /// <summary>
        /// [Contract of job from bJCJM] data will be translated in this field.
        /// </summary>
        [ViewpointTrimCode(nameof(ContractCode))] public string CleanContractCode { get; set; }

        /// <summary>
        /// [Department from bJCJM] data will be loaded in this field.
        /// </summary>
        public string Department { get; set; }

        /// <summary>
        /// [CustGroup from bJCCM Linked on Contract, JCCo] data will be loaded in this field.
        /// </summary>
        public int? CustomerGroup { get; set; }

        /// <summary>
        /// [Customer from bJCCM Linked on Contract, JCCo] data will be loaded in this field.
        /// </summary>
        public int? CustomerCode { get; set; }
        /// <summary>
        /// [KeyID from bARCM Linked on CustGroup and Customer] data will be loaded in this field.
        /// </summary>
        public int? CustomerKeyId { get; set; }

        /// <summary>
        /// [MarkUpDiscRate from bJCJM] data will be loaded in this field.
        /// </summary>
        public decimal MarkupDiscountRate { get; set; }
        /// <summary>
        /// [ProjMinPct from bJCJM] data will be loaded in this field.
        /// </summary>
        public decimal MinProjecectionPercent { get; set; }

        /// <summary>
        /// [SLCompGroup from bJCJM] data will be loaded in this field.
        /// </summary>
        public string SLComplianceGroup { get; set; }

        /// <summary>
        /// [POCompGroup from bJCJM] data will be loaded in this field.
        /// </summary>
        public string POComplianceGroup { get; set; }

        /// <summary>
        /// [RevGrpInv from bJCJM] data will be loaded in this field.
        /// </summary>
        public string InvoiceReveiwerGroup { get; set; }

        /// <summary>
        /// [TimesheetRevGroup from bJCJM] data will be loaded in this field.
        /// </summary>
        public string TimesheetReveiwerGroup { get; set; }

        /// <summary>
        /// Navigation to the synced Employee, resolved through
        /// ProjectManagerEmployeeCode_ServiceDbId. The query does not fill that id; it loads only
        /// the raw ProjectMgr code.
        /// </summary>
        [ForeignKey(nameof(ProjectManagerEmployeeCode_ServiceDbId))] public Employee ProjectManager { get; set; }

        /// <summary>
        /// [ProjectMgr from bJCJM] data will be loaded in this field.
        /// </summary>
        public int? ProjectManagerEmployeeCode_ServiceDbId { get; set; }

        /// <summary>
        /// [ProjectMgr from bJCJM] data will be loaded in this field.
        /// </summary>
        public int? ProjectManagerEmployeeCode { get; set; }

        /// <summary>
        /// [Email from bJCMP linked on ProjectMgr, JCCo from bJCJM] data will be loaded in this field.
        /// </summary>
        public string ProjectManagerEmail { get; set; }

        /// <summary>
        /// [BidNumber from bJCJM] data will be loaded in this field.
        /// </summary>
        public string BidNumber { get; set; }
        /// <summary>
        /// [StartMonth from bJCCM] data will be loaded in this field.
        /// </summary>
        public DateTime? StartMonth { get; set; }
        /// <summary>
        /// [TaxCode from bJCJM] data will be loaded in this field.
        /// </summary>
        public string TaxCode { get; set; }
        /// <summary>
        /// [LiabTemplate from bJCJM] data will be loaded in this field.
        /// </summary>
        public int? LiabilityTemplate { get; set; }

        /// <summary>
        /// [InsTemplate from bJCJM] data will be loaded in this field.
        /// </summary>
        public int? InsuranceTemplate { get; set; }

        /// <summary>
        /// [PRStateCode from bJCJM] data will be loaded in this field.
        /// </summary>
        public string PayrollStateCode { get; set; }

        /// <summary>
        /// [JobStatus from bJCJM] data will be loaded in this field.
        /// </summary>
        public int JobStatus { get; set; }

        /// <summary>
        /// [IsJob from bJCJM] data will be loaded in this field.
        /// </summary>
        public bool IsJob { get; set; }

        /// <summary>
        /// [LockPhases from bJCJM] data will be loaded in this field.
        /// </summary>
        public bool JobPhasesLocked { get; set; }

        /// <summary>
        /// [MailAddress from bJCJM] data will be loaded in this field.
        /// </summary>
        public string MailingAddress1 { get; set; }
        /// <summary>
        /// [MailAddress2 from bJCJM] data will be loaded in this field.
        /// </summary>
        public string MailingAddress2 { get; set; }
        /// <summary>
        /// [MailCity from bJCJM] data will be loaded in this field.
        /// </summary>
        public string MailingCity { get; set; }
        /// <summary>
        /// [MailState from bJCJM] data will be loaded in this field.
        /// </summary>
        public string MailingState { get; set; }

        /// <summary>
        /// [MailZip from bJCJM] data will be loaded in this field.
        /// </summary>
        public string MailingZipCode { get; set; }

        /// <summary>
        /// [JobPhone from bJCJM] data will be loaded in this field.
        /// </summary>
        public string MailingPhone { get; set; }
        /// <summary>
        /// [JobFax from bJCJM] data will be loaded in this field.
        /// </summary>
        public string MailingFax { get; set; }
        /// <summary>
        /// [MailCountry from bJCJM] data will be loaded in this field.
        /// </summary>
        public string MailingCountry { get; set; }


        /// <summary>
        /// [ShipAddress from bJCJM] data will be loaded in this field.
        /// </summary>
        public string ShippingAddress1 { get; set; }

        /// <summary>
        /// [ShipAddress2 from bJCJM] data will be loaded in this field.
        /// </summary>
        public string ShippingAddress2 { get; set; }
        /// <summary>
        /// [ShipCity from bJCJM] data will be loaded in this field.
        /// </summary>
        public string ShippingCity { get; set; }
        /// <summary>
        /// [ShipState from bJCJM] data will be loaded in this field.
        /// </summary>
        public string ShippingState { get; set; }
        /// <summary>
        /// [ShipZip from bJCJM] data will be loaded in this field.
        /// </summary>
        public string ShippingZipCode { get; set; }
        /// <summary>
        /// [JobPhone from bJCJM] data will be loaded in this field.
        /// </summary>
        public string ShippingPhone { get; set; }
        /// <summary>
        /// [JobFax from bJCJM] data will be loaded in this field.
        /// </summary>
        public string ShippingFax { get; set; }
        /// <summary>
        /// [ShipCountry from bJCJM] data will be loaded in this field.
        /// </summary>
        public string ShippingCountry { get; set; }


        /// <summary>
        /// [Notes from bJCJM] data will be loaded in this field.
        /// </summary>
        public string JobNotes { get; set; }
        /// <summary>
        /// [PayTerms from bJCCM] data will be loaded in this field.
        /// </summary>
        public string PayTerms { get; set; }

        /// <summary>
        /// [ProjCloseDate from bJCCM] data will be loaded in this field.
        /// </summary>
        public DateTime? ProjCloseDate { get; set; }

        /// <summary>
        /// [ActualCloseDate from bJCCM] data will be loaded in this field.
        /// </summary>
        public DateTime? ActualCloseDate { get; set; }

        /// <summary>
        /// [OrigContractAmt from bJCCM] data will be loaded in this field.
        /// </summary>
        public decimal OrigContractAmt { get; set; }

        /// <summary>
        /// [ContractAmt from bJCCM] data will be loaded in this field.
        /// </summary>
        public decimal ContractAmt { get; set; }

        /// <summary>
        /// [BilledAmt from bJCCM] data will be loaded in this field.
        /// </summary>
        public decimal BilledAmt { get; set; }

        /// <summary>
        /// [ReceivedAmt from bJCCM] data will be loaded in this field.
        /// </summary>
        public decimal ReceivedAmt { get; set; }

        /// <summary>
        /// [CurrentRetainAmt from bJCCM] data will be loaded in this field.
        /// </summary>
        public decimal CurrentRetainAmt { get; set; }

        /// <summary>
        /// [Bit returned from User Defined Field] data will be loaded in this field.
        /// </summary>
        public bool IsSelectedForSync { get; set; }

        /// <summary>
        /// Phases that belong to this job on the service side; the query below never fills this
        /// collection.
        /// </summary>
        public virtual ICollection<JobPhase> Phases { get; set; }

        /// <summary>
        /// Loaded only when udDivTempColName is passed to QueryString; otherwise it stays null.
        /// </summary>
        public string InsuranceDivisionTemplateId { get; set; }
        /// <summary>
        /// In SDB link, do not use, but required for write back
        /// </summary>
        [ForeignKey(nameof(VendorInsuranceCoverageSetSdbId))]
        public VendorInsuranceCoverageSet VendorInsuranceCoverageSet { get; set; }

        /// <summary>
        /// Foreign key for VendorInsuranceCoverageSet; the query below never sets it.
        /// </summary>
        public int? VendorInsuranceCoverageSetSdbId { get; set; }

        /// <summary>
        /// Loaded only when udCertHolderColName is passed; otherwise it stays null.
        /// </summary>
        public string InsuranceCertificateHolder { get; set; }

        /// <summary>
        /// Loaded only when udWaiverNamesColName is passed; otherwise it stays null.
        /// </summary>
        public string InsuranceWaiverOfSubgrogationNames { get; set; }

        /// <summary>
        /// Loaded only when udAddInsColName is passed; otherwise it stays null.
        /// </summary>
        public string InsuranceAdditionalInsuredNames { get; set; }

        
        /// <summary>
        /// [Will hold the KeyId for the related Viewpoint MasterContract] used for pivoting in all other entities on create
        /// </summary>
        [ViewpointWeakForeignEntity(typeof(MasterContract))]
        public int? MasterContractKeyId { get; set; }

        /// <summary>
        /// [There is a hard link on KeyId and and defaults to null] GUID stored directly in VP
        /// </summary>
        public int? MasterContractSdbId { get; set; }

        /// <summary>
        /// Mapped Contract Record
        /// </summary>
        [ForeignKey(nameof(MasterContractSdbId))] public virtual MasterContract MasterContract { get; set; }

        /// <summary>
        /// Loaded only when udPMCostApproverColName is non-blank; otherwise it stays null.
        /// </summary>
        public string ProjectManagerCostApprover { get; set; }

        /// <summary>
        /// Returns the job query; the Companies parameter must be supplied when it is run
        /// </summary>
        /// <param name="fieldName">If provided together with projFilter, records where that field is 'Y' are flagged as selected for sync</param>
        public static string QueryString(bool projFilter = false, string fieldName = null,
            string udDivTempColName = null, string udCertHolderColName = null, string udWaiverNamesColName = null,
            string udAddInsColName = null, string udPMCostApproverColName = null)
        {
            //Companies paramater is required
            var queryString = @"
SELECT DISTINCT 
j.JCCo [Company], 
j.Job [JobCode], 
j.Description [Description],
c.Department [Department],
j.Contract [ContractCode], 
c.StartMonth [StartMonth],
c.Customer [CustomerCode], 
c.CustGroup [CustomerGroup],
j.MarkUpDiscRate [MarkupDiscountRate], 
j.ProjMinPct [MinProjecectionPercent], 
j.POCompGroup [POComplianceGroup], 
j.SLCompGroup [SLComplianceGroup], 
j.RevGrpInv [InvoiceReveiwerGroup], 
j.TimesheetRevGroup [TimesheetReveiwerGroup],
j.ProjectMgr [ProjectManagerEmployeeCode], 
j.BidNumber [BidNumber],
j.TaxCode [TaxCode], 
j.LiabTemplate [LiabilityTemplate], 
j.InsTemplate [InsuranceTemplate], 
j.PRStateCode [PayrollStateCode],
j.JobStatus [JobStatus], 
CAST(CASE WHEN j.LockPhases = 'Y' THEN 1 ELSE 0 END AS bit) [JobPhasesLocked],
j.JobFax [MailingFax], 
j.JobFax [ShippingFax], 
j.JobPhone [MailingPhone],
j.JobPhone [ShippingPhone],
j.MailAddress [MailingAddress1],
j.MailAddress2 [MailingAddress2], 
j.MailCity [MailingCity], 
j.MailState [MailingState], 
j.MailZip [MailingZipCode], 
j.MailCountry [MailingCountry],
j.ShipAddress [ShippingAddress1], 
j.ShipAddress2 [ShippingAddress2], 
j.ShipCity [ShippingCity], 
j.ShipState [ShippingState], 
j.ShipZip [ShippingZipCode], 
j.ShipCountry [ShippingCountry],
j.Notes [JobNotes],
j.KeyID [KeyId]
  ,arcm.KeyID [CustomerKeyId]
  ,c.PayTerms [PayTerms]
  ,c.[ProjCloseDate] [ProjCloseDate]
  ,c.[ActualCloseDate] [ActualCloseDate]
  ,c.[OrigContractAmt] [OrigContractAmt]
  ,c.[ContractAmt] [ContractAmt]
  ,c.[BilledAmt] [BilledAmt]
  ,c.[ReceivedAmt] [ReceivedAmt]
  ,c.[CurrentRetainAmt] [CurrentRetainAmt]
  ,c.KeyID [MasterContractKeyId]
,pm.Email [ProjectManagerEmail]
";

            // The selection flag is added only when projFilter is true and fieldName is non-blank.
            // Otherwise IsSelectedForSync is absent from the result and keeps its default of
            // false. Any ']' in the name is doubled so the bracketed identifier stays closed; for
            // example, a]b becomes j.[a]]b].
            if (projFilter && !string.IsNullOrWhiteSpace(fieldName))
                queryString += $",CASE WHEN j.[{fieldName.Replace("]", "]]")}] = 'Y' THEN 1 ELSE 0 END [IsSelectedForSync] ";

            // The user-defined column names below are each checked with IsNullOrWhiteSpace, so a
            // blank name adds no column.
            if (!string.IsNullOrWhiteSpace(udDivTempColName)) queryString += $", j.[{udDivTempColName.Replace("]", "]]")}] [InsuranceDivisionTemplateId]";

            if (!string.IsNullOrWhiteSpace(udCertHolderColName)) queryString += $", j.[{udCertHolderColName.Replace("]", "]]")}] [InsuranceCertificateHolder]";

            if (!string.IsNullOrWhiteSpace(udWaiverNamesColName))
                queryString += $", j.[{udWaiverNamesColName.Replace("]", "]]")}] [InsuranceWaiverOfSubgrogationNames]";

            if (!string.IsNullOrWhiteSpace(udAddInsColName)) queryString += $", j.[{udAddInsColName.Replace("]", "]]")}] [InsuranceAdditionalInsuredNames]";

            // Each optional column is appended before the FROM clause, so it stays inside the
            // select list.
            if (!string.IsNullOrWhiteSpace(udPMCostApproverColName))
                queryString += $", j.[{udPMCostApproverColName.Replace("]", "]]")}] [ProjectManagerCostApprover]";
            
            // DISTINCT above guards against joins that return more than one row per job. NOLOCK
            // reads allow uncommitted rows. Jobs whose code starts with '---' are left out.
            queryString += @"
FROM bJCJM j (NOLOCK)
  LEFT JOIN bJCCM c (NOLOCK) ON j.JCCo = c.JCCo AND j.Contract = c.Contract
LEFT JOIN bJCMP pm (NOLOCK) ON j.JCCo = pm.JCCo AND j.ProjectMgr = pm.ProjectMgr
  LEFT JOIN bARCM arcm (NOLOCK) ON arcm.CustGroup = c.CustGroup AND arcm.Customer = c.Customer
WHERE j.JCCo IN @Companies AND j.Job NOT LIKE '---%'";

            // The caller must bind @Companies; no other parameter is needed.
            return queryString;
        }
    }
}
