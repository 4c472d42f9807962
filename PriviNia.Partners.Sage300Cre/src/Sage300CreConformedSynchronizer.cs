/*
 * Runs the Sage 300 CRE to conformed-model sync steps set up for one job, one step after another.
 * RunAsync checks each SyncOptions entry in the config. Where its Sync flag is true, it builds the
 * matching SQL generator from the service id, the organization id and those options, then awaits
 * ExecuteAsync before making the next check. Steps run in the fixed order written in RunAsync, not
 * in the order the config declares its properties. An exception that escapes ExecuteAsync ends
 * RunAsync, because nothing here catches it, so the later steps do not run.
 */
using System;
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Partners.Sage300Cre.ConfigModels;
using PriviNia.Partners.Sage300Cre.SqlGenerators.ToConformed;

namespace PriviNia.Partners.Sage300Cre
{
    /// <summary>
    /// Gives the runner its display name and ties it to Sage300CreConformedSyncConfig as its
    /// configuration type.
    /// </summary>
    [ServiceRunner("Sage300Cre Conformed Synchronizer", typeof(Sage300CreConformedSyncConfig))]
    public class Sage300CreConformedSynchronizer  : Synchronizer<Sage300CreConformedSyncConfig>
    {
        /// <summary>
        /// MEF builds the runner through this constructor, supplying the exports named
        /// serviceConfiguration and jobId, and both go straight to the base Synchronizer.
        /// </summary>
        [ImportingConstructor]
        public Sage300CreConformedSynchronizer(
            [Import("serviceConfiguration")] ServiceConfigurationBase serviceConfiguration, [Import("jobId")] Guid jobId) : base(serviceConfiguration, jobId)
        {
        }

        public override async Task RunAsync()
        {
            // Comparing with == true treats a null Config, a null options entry and Sync set to
            // false all as off, because a lifted null never equals true.
            if (Config?.CostCodeToCostCodeSyncOptions?.Sync == true)
            {
                // Config cannot be null inside this block, so the ?. only repeats the guard, and
                // the generator gets the same options object that enabled it.
                var costCodeToCostCode = new SdbJcCostCodeToConformedCostCode(ServiceId, OrganizationId, Config?.CostCodeToCostCodeSyncOptions);
                // The step is awaited before the next check, so cost codes are written before
                // standard cost codes and before every later step.
                await ExecuteAsync(costCodeToCostCode);
            }

            if (Config?.JcmMasterStandardCostCodeTmToConfStandardCostCodesSyncOptions?.Sync == true)
            {
                var standardCostCodeToCostCode = new SdbJcStandardCostCodeToConfStandardCostCodes(ServiceId, OrganizationId,
                    Config?.JcmMasterStandardCostCodeTmToConfStandardCostCodesSyncOptions);
                await ExecuteAsync(standardCostCodeToCostCode);
            }

            if (Config?.PrmEmployeesToEmployeesSyncOptions?.Sync == true)
            {
                var employeeToConformed = new Sage300CreEmployeeToConformed(ServiceId, OrganizationId,
                    Config?.PrmEmployeesToEmployeesSyncOptions);
                await ExecuteAsync(employeeToConformed);
            }

            if (Config?.JcmMasterExtrasToCostCenters?.Sync == true)
            {
                var extrasToConformedCostCenter = new Sage300CreExtrasToConformedCostCenters(ServiceId, OrganizationId,
                    Config?.JcmMasterExtrasToCostCenters);
                await ExecuteAsync(extrasToConformedCostCenter);
            }

            if (Config?.JcmMasterJobsToLocations?.Sync == true)
            {
                var jobToLocations = new Sage300CreJobToLocations(ServiceId, OrganizationId,
                    Config?.JcmMasterJobsToLocations);
                await ExecuteAsync(jobToLocations);
            }

            if (Config?.Sage300CreJobToProjects?.Sync == true)
            {
                var jobToProject = new Sage300CreJobToProjects(ServiceId, OrganizationId,
                    Config?.Sage300CreJobToProjects);
                await ExecuteAsync(jobToProject);
            }

            if (Config?.JcmMasterJobsToLocations?.Sync == true)
            {
                var jobToLocation = new Sage300CreJobToLocations(ServiceId, OrganizationId,
                    Config?.JcmMasterJobsToLocations);
                await ExecuteAsync(jobToLocation);
            }

            if (Config?.ApmMasterVendorTmToConformedVendorSyncOptions?.Sync == true)
            {
                var vendorToConformedVendor = new Sage300CreVendorToConformedVendors(ServiceId, OrganizationId,
                    Config?.ApmMasterVendorTmToConformedVendorSyncOptions);
                await ExecuteAsync(vendorToConformedVendor);
            }

            if (Config?.Sage300CreCustomerToConformed?.Sync == true)
            {
                var customerToConformedCustomer = new Sage300CreCustomerToConformed(ServiceId, OrganizationId,
                    Config?.Sage300CreCustomerToConformed);
                await ExecuteAsync(customerToConformedCustomer);
            }

            // Commitments run last, after jobs, vendors and customers have already been synced in
            // this pass.
            if (Config?.Sage300CreCommitmentsToSubcontracts?.Sync == true)
            {
                var commitmentsToSubcontracts = new Sage300CreCommitmentToSubcontract(ServiceId, OrganizationId,
                    Config?.Sage300CreCommitmentsToSubcontracts);
                await ExecuteAsync(commitmentsToSubcontracts);
            }

        }

    }
}
