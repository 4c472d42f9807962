/*
 * Holds one SyncOptions per mapping from a Sage 300 CRE source table to a conformed entity, such
 * as cost codes, employees, cost centers, vendors, customers, projects and subcontracts. Title and
 * Description attributes give the label and source note shown for each entry; the class itself
 * holds no logic.
 */
using PriviNia.Core.ConfigModels;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace PriviNia.Partners.Sage300Cre.ConfigModels {
    public class Sage300CreConformedSyncConfig : ConfigBase {
        [Title("Sync Standard Cost Codes to Conformed Standard Cost Codes")]
        [Description("(Source: Job Cost Module - JcmMasterStandardCostCodeTm)")]
        public SyncOptions JcmMasterStandardCostCodeTmToConfStandardCostCodesSyncOptions { get; set; }
        [Title("Sync Job Specific Cost Codes to Conformed Cost Codes")]
        [Description("(Source: Job Cost Module - JcmMasterCostCodeTm)")]
        public SyncOptions CostCodeToCostCodeSyncOptions { get; set; }
        [Title("Sync Payroll Employees to Conformed Employees")]
        [Description("(Source: Payroll Module - PrmMasterEmployeeTm)")]
        public SyncOptions PrmEmployeesToEmployeesSyncOptions { get; set; }
        /// <summary>
        /// Cost centers can be fed from two sources: extras here and jobs in the next property,
        /// each switched separately.
        /// </summary>
        [Title("Sync Extras to Conformed Cost Centers")]
        [Description("(Source: Job Cost Module - JcmMasterExtraTm)")]
        public SyncOptions JcmMasterExtrasToCostCenters { get; set; }
        /// <summary>
        /// JcmMasterJobTm is the source for three separate mappings: cost centers, locations, and,
        /// further down, projects.
        /// </summary>
        [Title("Sync Jobs to Conformed Cost Centers")]
        [Description("(Source: Job Cost Module - JcmMasterJobTm)")]
        public SyncOptions JcmMasterJobsToCostCenters { get; set; }
        [Title("Sync Jobs to Conformed Locations")]
        [Description("(Source: Job Cost Module - JcmMasterJobTm)")]
        public SyncOptions JcmMasterJobsToLocations { get; set; }
        [Title("Sync Vendors to Conformed Vendors (Source: ApmMasterVendorTm)")]
        [Description("(Source: ApmMasterVendorTm)")]
        public SyncOptions ApmMasterVendorTmToConformedVendorSyncOptions { get; set; }
        /// <summary>
        /// The last three mappings carry only a Title, with no source Description.
        /// </summary>
        [Title("Sync Customers to Conformed Customers")]
        public SyncOptions Sage300CreCustomerToConformed { get; set; }
        [Title("Sync Jobs to Conformed Projects")]
        public SyncOptions Sage300CreJobToProjects { get; set; }
        [Title("Sync Commitments to Conformed Subcontracts")]
        public SyncOptions Sage300CreCommitmentsToSubcontracts  { get; set; }
    }
}
