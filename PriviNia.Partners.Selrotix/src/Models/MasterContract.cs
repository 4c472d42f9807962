using PriviNia.Partners.Selrotix.Models.RecordBases;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using Dapper;
using System.Data.SqlClient;
using System.Linq;

namespace PriviNia.Partners.Selrotix.Models
{
    public class MasterContract: ViewpointBaseWithCompany
    {
        /// <summary>
        /// Viewpoint propperty = (JCCM.Contract), new property = ContractNumber
        /// </summary>
        public string ContractNumber { get; set; }
        /// <summary>
        /// Removes the '.' from <see cref="ContractNumber"/>
        /// </summary>
        [ViewpointTrimCode(nameof(ContractNumber))]
        public string CleanContractNumber { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// See JobMasterDepartment_ServiceDbId to get link to
        /// the <see cref="JobMasterDepartment"/> entity that depends
        /// on <see cref="ViewpointRecordBase.Company"/>
        /// </summary>
        public string Department { get; set; }
        public int ContractStatus { get; set; }
        public int OriginalDays { get; set; }
        public int CurrentDays { get; set; }
        public DateTime StartMonth { get; set; }
        public DateTime? MonthClosed { get; set; }
        public DateTime? ProjCloseDate { get; set; }
        public DateTime? ActualCloseDate { get; set; }
        public int? CustomerGroup { get; set; }
        public int? Customer { get; set; }
        public string PayTerms { get; set; }
        public bool TaxInterface { get; set; }
        public int? TaxGroup { get; set; }
        public string TaxCode { get; set; }
        public decimal RetainagePercentage { get; set; }
        public string DefaultBillType { get; set; }
        public decimal OrigContractAmt { get; set; }
        public decimal ContractAmt { get; set; }
        public decimal BilledAmt { get; set; }
        public decimal ReceivedAmt { get; set; }
        public decimal CurrentRetainAmt { get; set; }
        public DateTime? InBatchMth { get; set; }
        public int? InUseBatchId { get; set; }
        public string Notes { get; set; }
        public string SIRegion { get; set; }
        public bool? SIMetric { get; set; }
        public string ProcessGroup { get; set; }
        public string BillAddress { get; set; }
        public string BillAddress2 { get; set; }
        public string BillCity { get; set; }
        public string BillState { get; set; }
        public string BillZip { get; set; }
        public string BillNotes { get; set; }

        /// <summary>
        /// Viewpoint property  = (JCCM.BillOnCompletionYN), new property = IsBillOnCompletion
        /// </summary>
        public bool IsBillOnCompletion { get; set; }
        public string CustomerReference { get; set; }

        /// <summary>
        /// Viewpoint property  = (JCCM.CompleteYN), new property = IsComplete
        /// </summary>
        public bool IsComplete { get; set; }
        public string RoundOpt { get; set; }
        /// <summary>
        /// Viewpoint property  = (JCCM.ReportRetgItemYN), new property = IsReportRetgItem
        /// </summary>
        public bool IsReportRetgItem { get; set; }
        public string ProgressFormat { get; set; }
        public string TMFormat { get; set; }
        public string BillGroup { get; set; }
        public string BillDayOfMth { get; set; }
        public string ArchitectName { get; set; }
        public string ArchitectProject { get; set; }
        public string ContractForDesc { get; set; }
        public DateTime? StartDate { get; set; }
        public string JBTemplate { get; set; }
        public decimal JBFlatBillingAmt { get; set; }
        public string JBLimitOpt { get; set; }
        public string UniqueAttchId { get; set; }
        public int? RecType { get; set; }
        public string OverProjNotes { get; set; }
        public bool? ClosePurgeFlag { get; set; }
        public string MiscDistCode { get; set; }
        public int? SecurityGroup { get; set; }
        public bool UpdateJCCI { get; set; }
        /// <summary>
        /// The Location property in AddressLookup is the same as BillCountry
        /// </summary>
        public string BillCountry { get; set; }
        public string PotentialProject { get; set; }

        public string MaxRetgOpt { get; set; }
        public decimal MaxRetgPct { get; set; }
        public decimal MaxRetgAmt { get; set; }
        /// <summary>
        /// Viewpoint property  = (JCCM.InclACOinMax), new property = IsInclACOinMax
        /// </summary>
        public bool IsInclACOinMax { get; set; }
        public string MaxRetgDistStyle { get; set; }

        /// <summary>
        /// Link to contractif one is associated to it.
        /// </summary>
        public virtual ICollection<Job> Jobs { get; set; }


        #region JobMasterDepartment Relationship
        /// <summary>
        /// Link to <see cref="JobMasterDepartment"/> using SbbKeyID which
        /// is <see cref="JCDM.KeyID"/>
        /// </summary>
        public int? JobMasterDepartment_ServiceDbId { get; set; }

        /// <summary>
        /// Link to <see cref="JobMasterDepartment"/>
        /// </summary>
        [ForeignKey(nameof(JobMasterDepartment_ServiceDbId))]
        public JobMasterDepartment JobMasterDepartment { get; set; }
        #endregion

        #region Customer Relationship
        /// <summary>
        /// Customer_ServiceDbId is resolved by the sync process; the query supplies only
        /// CustomerGroup and Customer.
        /// </summary>
        [ForeignKey(nameof(Customer_ServiceDbId))]
        public Customer Customer_Sdb { get; set; }

        /// <summary>
        /// Strong link in Sdb to the <see cref="Customer"/> table
        /// </summary>
        public int? Customer_ServiceDbId { get; set; }

        /// <summary>
        /// Stores the bJCCM.Customer value from the Viewpoint database. This will
        /// is a pointer to the Customer table in the system using the bHQCM.KeyID
        /// to reference the bARCM.CustomerGroup value.
        /// </summary>
        public int? CustomerKeyId { get; set; }
        #endregion

        public static string SqlQuery(bool useContractSQL)
        {
            string sql = $"WHERE s.ContractStatus != 0 AND s.JCCo IN @Companies";
            if (useContractSQL)
            {
                sql += " AND s.Contract IN @Contracts";
            }

            // Each YN flag is turned into 1 or 0 so it can map to a bool; only 'Y' gives 1, and
            // NULL gives 0.
            return @"Select s.[JCCo] Company
,s.[Contract] ContractNumber
,s.[Description]
,s.[Department]
,s.[ContractStatus]
,s.[OriginalDays]
,s.[CurrentDays]
,s.[StartMonth]
,s.[MonthClosed]
,s.[ProjCloseDate]
,s.[ActualCloseDate]
,s.[CustGroup] CustomerGroup
,s.[Customer]
,s.[PayTerms]
,CASE WHEN s.[TaxInterface] = 'Y' THEN 1 ELSE 0 END [TaxInterface]
,s.[TaxGroup]
,s.[TaxCode]
,s.[RetainagePCT] RetainagePercentage
,s.[DefaultBillType]
,s.[OrigContractAmt]
,s.[ContractAmt]
,s.[BilledAmt]
,s.[ReceivedAmt]
,s.[CurrentRetainAmt]
,s.[InBatchMth]
,s.[InUseBatchId]
,s.[Notes]
,s.[SIRegion]
,CASE WHEN s.[SIMetric] = 'Y' THEN 1 ELSE 0 END [SIMetric]
,s.[ProcessGroup]
,s.[BillAddress]
,s.[BillAddress2]
,s.[BillCity]
,s.[BillState]
,s.[BillZip]
,s.[BillNotes]
,CASE WHEN s.[BillOnCompletionYN] = 'Y' THEN 1 ELSE 0 END IsBillOnCompletion
,s.[CustomerReference]
,CASE WHEN s.[CompleteYN] = 'Y' THEN 1 ELSE 0 END IsComplete
,s.[RoundOpt]
,CASE WHEN s.[ReportRetgItemYN] = 'Y' THEN 1 ELSE 0 END IsReportRetgItem
,s.[ProgressFormat]
,s.[TMFormat]
,s.[BillGroup]
,s.[BillDayOfMth]
,s.[ArchitectName]
,s.[ArchitectProject]
,s.[ContractForDesc]
,s.[StartDate]
,s.[JBTemplate]
,s.[JBFlatBillingAmt]
,s.[JBLimitOpt]
,CAST(s.UniqueAttchID as nvarchar(max)) UniqueAttchId
,s.[RecType]
,s.[OverProjNotes]
,CASE WHEN s.[ClosePurgeFlag] = 'Y' THEN 1 ELSE 0 END [ClosePurgeFlag]
,s.[MiscDistCode]
,s.[SecurityGroup]
,CASE WHEN s.[UpdateJCCI]= 'Y' THEN 1 ELSE 0 END [UpdateJCCI]
,s.[KeyID] KeyId
,s.[BillCountry]
,s.[MaxRetgOpt]
,s.[MaxRetgPct]
,s.[MaxRetgAmt]
,CASE WHEN s.[InclACOinMaxYN] = 'Y' THEN 1 ELSE 0 END IsInclACOinMax
,s.[MaxRetgDistStyle]
FROM [bJCCM] s (NOLOCK)
" + sql;
        }
    }
}
