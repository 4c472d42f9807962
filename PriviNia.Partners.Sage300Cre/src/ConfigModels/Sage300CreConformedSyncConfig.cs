/*
 * Holds one SyncOptions entry for each Sage 300 CRE to conformed sync step that the conformed
 * synchronizer may run. The synchronizer runs a step only when its entry's Sync flag is true, and
 * it skips any entry left null.
 */
using PriviNia.Core.ConfigModels.Synchronizer;

namespace PriviNia.Partners.Sage300Cre.ConfigModels
{
    public class Sage300CreConformedSyncConfig : SynchronizerConfig
    {
        public SyncOptions CostCodeToCostCodeSyncOptions { get; set; }

        public SyncOptions JcmMasterStandardCostCodeTmToConfStandardCostCodesSyncOptions { get; set; }

        public SyncOptions PrmEmployeesToEmployeesSyncOptions { get; set; }
 
        public SyncOptions JcmMasterExtrasToCostCenters { get; set; }
        public SyncOptions Sage300CreJobToProjects { get; set; }

        public SyncOptions JcmMasterJobsToLocations { get; set; }

        public SyncOptions ApmMasterVendorTmToConformedVendorSyncOptions { get; set; }

        public SyncOptions Sage300CreCustomerToConformed { get; set; }

        public SyncOptions Sage300CreCommitmentsToSubcontracts { get; set; }
    }
}
