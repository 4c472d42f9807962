/*
 * Runs a fixed, configurable sequence of one-way syncs for one organization, reading from a
 * Viewpoint context and writing to a conformed account database, as a service-runner plugin.
 * RunAsync first initializes per-organization integration settings. It then checks each option
 * group in the config and, for many of them, a per-system permission. Only when those pass does it
 * await the matching sync step. Every step gets the same AccountDbContext instance and reads the
 * shared Config object. SyncJobCosts chains several runners and rewrites the job cost runner
 * option so that update and insert passes run separately.
 */
using System;
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.Threading.Tasks;
using PriviNia.Core;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Partners.Selrotix.ConfigModels.ConformedSync;
using PriviNia.Partners.Selrotix.Models;
using PriviNia.Partners.Selrotix.SqlGenerators.Conformed;
using ViewpointContext = PriviNia.Partners.Selrotix.ViewpointContext;

namespace PriviNia.Partners.Selrotix
{
    [ServiceRunnerAttribute("Selrotix Conformed Synchronizer", typeof(ViewpointConformedSynchronizerConfig))]
    public partial class ViewpointConformedSynchronizer : Synchronizer<ViewpointConformedSynchronizerConfig>
    {
        /// <summary>
        /// Created with the synchronizer; SyncJobCosts hands it to the job cost header creation
        /// step.
        /// </summary>
        public ViewpointContext VpContext = new ViewpointContext();
        /// <summary>
        /// The single conformed context that RunAsync passes to every sync step, so all steps share
        /// its tracked state for the whole run.
        /// </summary>
        public AccountDbContext ConfContext = new AccountDbContext();
        /// <summary>
        /// Must be initialized with the organization before ConfSyncAllowed is called; RunAsync
        /// does this before any check.
        /// </summary>
        private IntegrationConfigHack IntConfig = new IntegrationConfigHack();

        /// <summary>
        /// The composition container fills these parameters by the contract names
        /// "serviceConfiguration" and "jobId" and passes both to the base synchronizer.
        /// </summary>
        [ImportingConstructor]
        public ViewpointConformedSynchronizer([Import("serviceConfiguration")] ServiceConfigurationBase serviceConfiguration, [Import("jobId")] Guid jobId) :
            base(serviceConfiguration, jobId)
        {

        }

        /// <summary>
        /// Step order matters: later steps can only depend on data written by earlier ones in the
        /// same run, and a failure stops every step after it.
        /// </summary>
        public override async Task RunAsync()
        {
            Log.Info($"Beginning Viewpoint Synchronizer for organization {OrganizationId}.");

            try
            {
                AccountDbContext conformed = this.ConfContext;

                // Awaited before the first permission check, since every ConfSyncAllowed call
                // below relies on this initialization.
                await IntConfig.Init(OrganizationId);

                // A missing option group yields null, and "?? false" treats it as disabled, so an
                // absent section never runs its sync.
                if (Config.CustomerToCustomerSyncOptions?.Sync ?? false)
                    await SyncCustomers(conformed);

                // Gated steps need both the config flag and the integration permission for the
                // current service's system id.
                if ((Config.JobMasterDepartmentSyncOptions?.Sync ?? false) && IntConfig.ConfSyncAllowed(IntegrationConfigHack.Datatype.Departments, ServiceContext.GetService().SystemId))
                    await SyncJobMasterDepartmentsToDepartments(conformed);

                if (Config.ContactSyncOptions?.Sync ?? false)
                    await SyncContactsToContacts(conformed);

                if (Config.JobToCostCenterSyncOptions?.Sync ?? false)
                    await SyncJobsToCostCenters(conformed);

                if (Config.JobToLocationSyncOptions?.Sync ?? false)
                    await SyncJobsToLocations(conformed);

                if ((Config.MasterContractSyncOptions?.Sync ?? false) && IntConfig.ConfSyncAllowed(IntegrationConfigHack.Datatype.PrimeContracts, ServiceContext.GetService().SystemId))
                    await SyncMasterContracts(conformed);

                if ((Config.JobToProjectSyncOptions?.Sync ?? false) && IntConfig.ConfSyncAllowed(IntegrationConfigHack.Datatype.Projects, ServiceContext.GetService().SystemId))
                    await SyncJobsToProjects(conformed);

                // Both branches check the same Employees permission, so PR employee sync can only
                // run when the regular employee sync flag is off. If both flags are on and
                // employees are allowed, only SyncEmployees runs.
                if ((Config.EmployeeToEmployeeSyncOptions?.Sync ?? false) && IntConfig.ConfSyncAllowed(IntegrationConfigHack.Datatype.Employees, ServiceContext.GetService().SystemId))
                    await SyncEmployees(conformed);
                else if ((Config.PrEmployeeToEmployeeSyncOptions?.Sync ?? false) && IntConfig.ConfSyncAllowed(IntegrationConfigHack.Datatype.Employees, ServiceContext.GetService().SystemId))
                    await SyncPrEmployees(conformed);

                if (Config.EquipmentToManufacturerSyncOptions?.Sync ?? false)
                    await SyncManufacturers(conformed);

                if (Config.EquipmentCategoriesToCategorySyncOptions?.Sync ?? false)
                    await SyncEquipmentCategories(conformed);

                if (Config.EquipmentToModelSyncOptions?.Sync ?? false)
                    await SyncModels(conformed);

                if (Config.EquipmentToItemSyncOptions?.Sync ?? false)
                    await SyncEquipment(conformed);

                if ((Config.CostTypeSyncOptions?.Sync ?? false) && IntConfig.ConfSyncAllowed(IntegrationConfigHack.Datatype.CostTypes, ServiceContext.GetService().SystemId))
                    await SyncCostTypes(conformed);

                if ((Config.PhaseMasterToStandardCostCodesSyncOptions?.Sync ?? false) && IntConfig.ConfSyncAllowed(IntegrationConfigHack.Datatype.StdCostcodes, ServiceContext.GetService().SystemId))
                    await SyncMasterPhasesToStandardCostCodes(conformed);

                if ((Config.JobPhaseToCostCodeSyncOptions?.Sync ?? false) && IntConfig.ConfSyncAllowed(IntegrationConfigHack.Datatype.ProjectCostCodes, ServiceContext.GetService().SystemId))
                    await SyncJobPhases(conformed);

                // Original estimates can run without their own flag. For example, with cost types
                // and job phases enabled and project cost codes allowed, the step runs even if
                // OriginalEstimatesSyncOptions is null. It also runs when its own flag is on and
                // budget lines are allowed.
                if (((Config.CostTypeSyncOptions?.Sync ?? false) && (Config.JobPhaseToCostCodeSyncOptions?.Sync ?? false) && IntConfig.ConfSyncAllowed(IntegrationConfigHack.Datatype.ProjectCostCodes, ServiceContext.GetService().SystemId)) || 
                    ((Config.OriginalEstimatesSyncOptions?.Sync ?? false) && IntConfig.ConfSyncAllowed(IntegrationConfigHack.Datatype.ProjectBudgetLines, ServiceContext.GetService().SystemId)))
                    await SyncOriginalEstimates(conformed);

                if ((Config.VendorToVendorSyncOptions?.Sync ?? false) && IntConfig.ConfSyncAllowed(IntegrationConfigHack.Datatype.Vendors, ServiceContext.GetService().SystemId))
                    await SyncVendors(conformed);
                
                if ((Config.PmFirmContactSyncOptions?.Sync ?? false) && IntConfig.ConfSyncAllowed(IntegrationConfigHack.Datatype.ProjectVendorContacts, ServiceContext.GetService().SystemId))
                    await SyncPmFirmContactsToContacts(conformed);

                // Requires the employee flag, the job-to-project flag and the project vendor
                // contacts permission. The Employees permission is not checked here.
                if (Config.EmployeeToEmployeeSyncOptions?.Sync ?? false)
                    if ((Config.JobToProjectSyncOptions?.Sync ?? false) && IntConfig.ConfSyncAllowed(IntegrationConfigHack.Datatype.ProjectVendorContacts, ServiceContext.GetService().SystemId))
                        await SyncPmProjectFirmToProjectEmployee(conformed);

                if (Config.PmFirmContactSyncOptions?.Sync ?? false)
                    if ((Config.JobToProjectSyncOptions?.Sync ?? false) && IntConfig.ConfSyncAllowed(IntegrationConfigHack.Datatype.ProjectVendorContacts, ServiceContext.GetService().SystemId))
                        await SyncPmProjectFirmToProjectContact(conformed);

                // Unlike the two steps above, this one is gated by the Vendors permission rather
                // than the project vendor contacts permission.
                if (Config.VendorToVendorSyncOptions?.Sync ?? false)
                    if ((Config.JobToProjectSyncOptions?.Sync ?? false) && IntConfig.ConfSyncAllowed(IntegrationConfigHack.Datatype.Vendors, ServiceContext.GetService().SystemId))
                        await SyncPmFirmsToProjectVendor(conformed);

                if ((Config.SubContractToSubContractSyncOptions?.Sync ?? false) && IntConfig.ConfSyncAllowed(IntegrationConfigHack.Datatype.Subcontracts, ServiceContext.GetService().SystemId))
                    await SyncSubContracts(conformed);

                if ((Config.PurchaseOrderToPurchaseOrderSyncOptions?.Sync ?? false) && IntConfig.ConfSyncAllowed(IntegrationConfigHack.Datatype.PurchaseOrders, ServiceContext.GetService().SystemId))
                    await SyncPurchaseOrders(conformed);

                if ((Config.PurchaseChangOrderOptions?.Sync ?? false) && IntConfig.ConfSyncAllowed(IntegrationConfigHack.Datatype.PurchaseOrderChangeOrders, ServiceContext.GetService().SystemId))
                    await SyncPurchaseOrderChangeOrders(conformed);

                if ((Config.SubcontractChangeOrderOptions?.Sync ?? false) && IntConfig.ConfSyncAllowed(IntegrationConfigHack.Datatype.SubcontractChangeOrders, ServiceContext.GetService().SystemId))
                    await SyncSubcontractChangeOrders(conformed);

                if (Config.RfiSyncOptions?.Sync ?? false)
                    await SyncRfiToConformedRfi(conformed);

                if (Config.SubmittalSyncOptions?.Sync ?? false)
                    await SyncSubmittals(conformed);

                if (Config.JobCostSyncOptions?.Sync ?? false)
                    await SyncJobCosts(conformed);

                // The outer flag gates both attachment kinds, and each sub-flag then picks whether
                // submittal or RFI attachments run.
                if (Config.AttachmentOptions?.Sync ?? false)
                {
                    if(Config.AttachmentOptions?.SyncSubmittalAttachments ?? false)
                        await SyncSubmittalAttachments(conformed);
                    if(Config.AttachmentOptions?.SyncRfiAttachments ?? false)
                        await SyncRfiAttachments(conformed);
                }
                
                Log.Info($"Finished Viewpoint Synchronizer for organization {OrganizationId}.");
            }
            catch (Exception e)
            {
                // The exception is logged with the organization and rethrown with "throw;", which
                // keeps its stack trace, so the caller still sees the run fail.
                Log.Error($"Error in Viewpoint Synchronizer for organization {OrganizationId}.", e);
                throw;
            }
        }
        
        /// <summary>
        /// Builds job cost headers, syncs headers and details to direct costs, then runs line item
        /// update and insert passes. The passes that run depend on the configured runner option.
        /// </summary>
        private async Task SyncJobCosts(AccountDbContext conformed)
        {
            // Runs against the Viewpoint context before any runner is executed.
            var jobCostHeaderCreation = new JobCostGroupedHeaderCreation(Log, VpContext, OrganizationId);
            await jobCostHeaderCreation.CreateJobCostFromDetailGrouping();
            
            // The header runner and detail runner execute in that order, each awaited to
            // completion before the next starts.
            var jobCostToDirectCost =
                new JobCostToDirectCost(ServiceId, OrganizationId, Config.JobCostSyncOptions, conformed);
            await ExecuteAsync(jobCostToDirectCost);
            
            var jobCostDetailToDirectCost =
                new JobCostDetailToDirectCost(ServiceId, OrganizationId, Config.JobCostSyncOptions, conformed);
            await ExecuteAsync(jobCostDetailToDirectCost);

            // The option is captured before the passes below overwrite it. A null value is treated
            // as Both, so both passes run.
            var originalSetting = Config.JobCostSyncOptions.SyncRunnerOption ?? SyncRunnerOptions.Both;
            if (originalSetting == SyncRunnerOptions.Both ||
                originalSetting == SyncRunnerOptions.Update)
            {
                // Writes to the shared config object and is not restored afterwards. Starting from
                // Both, the option is set to Update here and then to Insert below, so it ends as
                // Insert. Starting from Update, it stays Update.
                Config.JobCostSyncOptions.SyncRunnerOption = SyncRunnerOptions.Update;
                var lineItemUpdate =
                    new JobCostDetailToDirectCostLineItemUpdate(ServiceId, OrganizationId, Config.JobCostSyncOptions, conformed);
                await ExecuteAsync(lineItemUpdate);
            }

            if (originalSetting == SyncRunnerOptions.Both ||
                originalSetting == SyncRunnerOptions.Insert)
            {
                // Each of the three insert runners is constructed after this assignment, so all of
                // them see the Insert option.
                Config.JobCostSyncOptions.SyncRunnerOption = SyncRunnerOptions.Insert;
                var lineItemInsert =
                    new JobCostDetailToDirectCostLineItem(ServiceId, OrganizationId, Config.JobCostSyncOptions, conformed);
                await ExecuteAsync(lineItemInsert);
                
                // The non-subcontract-invoice and subcontract-invoice line item inserts follow the
                // general line item insert, each awaited in turn.
                var nonSubInvoiceLineItemInsert = new JobCostDetailToNonSubInvDirectCostLineItem(ServiceId, OrganizationId, Config.JobCostSyncOptions, conformed);
                await ExecuteAsync(nonSubInvoiceLineItemInsert);
                
                var subInvoiceLineItemInsert = new JobCostDetailToSubInvDirectCostLineItem(ServiceId, OrganizationId, Config.JobCostSyncOptions, conformed);
                await ExecuteAsync(subInvoiceLineItemInsert);
            }
        }
    }
}
