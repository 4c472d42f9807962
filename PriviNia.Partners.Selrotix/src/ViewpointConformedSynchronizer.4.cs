/*
 * Runs a configured, fixed-order sequence of sync steps for one organization's Viewpoint data.
 * Each step runs only when its options object in Config is present with Sync set to true, and many
 * steps also need IntConfig to allow that datatype for the current service's SystemId. Every step
 * is awaited before the next starts and receives the same ConformedContext. IntConfig must be
 * initialized before any permission check, and a failure in any step is logged and rethrown, so
 * the later steps do not run.
 */
using Dapper;
using GnetLogger.Models;
using PriviNia.Core.ApiClient.Models;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Partners.Selrotix.ConfigModels.ConformedSync;
using PriviNia.Core.IntegrationConfigHack;
using System;
using System.Threading.Tasks;
using System.ComponentModel.Composition;
using System.Data.SqlClient;

namespace PriviNia.Partners.Selrotix {
    [ServiceRunner("Selrotix Conformed Synchronizer", typeof(ViewpointConformedSynchronizerConfig))]
    public partial class ViewpointConformedSynchronizer : Synchronizer<ViewpointConformedSynchronizerConfig> {

        public override async Task ExecuteImplAsync() {
            Log.Info($"Beginning Viewpoint Synchronizer for organization {OrganizationId}.");

            // Any exception from initialization or from a step ends the run at that point, and the
            // steps after it are skipped.
            try {
                // Read once so every step below receives the same ConformedContext instance.
                ConformedContext conformedContext = ConfContext;
                // Awaited first because every ConfSyncAllowed call below depends on IntConfig
                // being initialized for this OrganizationId.
                await IntConfig.Init(OrganizationId);
                // The pattern "?.Sync == true" treats a null options object and a Sync value other
                // than true the same way, and the step is skipped. For example, if
                // CustomerToCustomerSyncOptions is null, the comparison is null == true, which is
                // false.
                if (Config.CustomerToCustomerSyncOptions?.Sync == true) {
                    await SyncCustomers(conformedContext);
                }

                // Some steps also need IntConfig to allow the datatype for this service's
                // SystemId. Others, such as customers, contacts and locations, are gated only by
                // their options.
                if (Config.JobMasterDepartmentSyncOptions?.Sync == true && IntConfig.ConfSyncAllowed(Datatype.DEPARTMENT, ServiceContext.GetService().SystemId)) {
                    await SyncJobMasterDepartmentsToDepartments(conformedContext);
                }

                if (Config.ContactSyncOptions?.Sync == true) {
                    await SyncContactsToContacts(conformedContext);
                }

                if (Config.JobToCostCenterSyncOptions?.Sync == true) {
                    await SyncJobsToCostCenters(conformedContext);
                }

                if (Config.JobToLocationSyncOptions?.Sync == true) {
                    await SyncJobsToLocations(conformedContext);
                }

                if (Config.MasterContractSyncOptions?.Sync == true && IntConfig.ConfSyncAllowed(Datatype.MASTERCONTRACT, ServiceContext.GetService().SystemId)) {
                    await SyncMasterContracts(conformedContext);
                }

                if (Config.JobToProjectSyncOptions?.Sync == true && IntConfig.ConfSyncAllowed(Datatype.PROJECT, ServiceContext.GetService().SystemId)) {
                    await SyncJobsToProjects(conformedContext);
                }

                // Because of the else-if, at most one employee sync runs per execution, and
                // EmployeeToEmployee takes precedence when both options are enabled. The branch
                // for the PR employee sync uses the same EMPLOYEE permission check.
                if (Config.EmployeeToEmployeeSyncOptions?.Sync == true && IntConfig.ConfSyncAllowed(Datatype.EMPLOYEE, ServiceContext.GetService().SystemId)) {
                    await SyncEmployees(conformedContext);
                } else if (Config.PrEmployeeToEmployeeSyncOptions?.Sync == true && IntConfig.ConfSyncAllowed(Datatype.EMPLOYEE, ServiceContext.GetService().SystemId)) {
                    await SyncPrEmployees(conformedContext);
                }
                
                // The four equipment-related steps have no permission check, only their options
                // flags.
                if (Config.EquipmentToManufacturerSyncOptions?.Sync == true) {
                    await SyncManufacturers(conformedContext);
                }

                if (Config.EquipmentCategoriesToCategorySyncOptions?.Sync == true) {
                    await SyncEquipmentCategories(conformedContext);
                }

                if (Config.EquipmentToModelSyncOptions?.Sync == true) {
                    await SyncModels(conformedContext);
                }

                if (Config.EquipmentToItemSyncOptions?.Sync == true) {
                    await SyncEquipment(conformedContext);
                }

                if (Config.CostTypeSyncOptions?.Sync == true && IntConfig.ConfSyncAllowed(Datatype.STANDARDCOSTCATEGORY, ServiceContext.GetService().SystemId)) {
                    await SyncCostTypes(conformedContext);
                }

                if (Config.PhaseMasterToStandardCostCodesSyncOptions?.Sync == true && IntConfig.ConfSyncAllowed(Datatype.STANDARDCOSTCODE, ServiceContext.GetService().SystemId)) {
                    await SyncMasterPhasesToStandardCostCodes(conformedContext);
                }
                
                if (Config.JobPhaseToCostCodeSyncOptions?.Sync == true && IntConfig.ConfSyncAllowed(Datatype.JOBCOSTCODE, ServiceContext.GetService().SystemId)) {
                    await SyncJobPhases(conformedContext);
                }

                // Original estimates run in two cases. The first is when cost types and job phases
                // are both enabled and JOBCOSTCODE is allowed. The second is when the estimates'
                // own options are enabled and ORIGINALESTIMATE is allowed. For example, with
                // OriginalEstimatesSyncOptions null, CostType and JobPhase Sync both true, and
                // JOBCOSTCODE allowed, the step still runs.
                if ((Config.CostTypeSyncOptions?.Sync == true && Config.JobPhaseToCostCodeSyncOptions?.Sync == true && IntConfig.ConfSyncAllowed(Datatype.JOBCOSTCODE, ServiceContext.GetService().SystemId))
                    || (Config.OriginalEstimatesSyncOptions?.Sync == true && IntConfig.ConfSyncAllowed(Datatype.ORIGINALESTIMATE, ServiceContext.GetService().SystemId))) {
                    await SyncOriginalEstimates(conformedContext);
                }

                if (Config.VendorToVendorSyncOptions?.Sync == true && IntConfig.ConfSyncAllowed(Datatype.VENDOR, ServiceContext.GetService().SystemId)) {
                    await SyncVendors(conformedContext);
                }

                if (Config.PmFirmContactSyncOptions?.Sync == true && IntConfig.ConfSyncAllowed(Datatype.BILLINGCONTACT, ServiceContext.GetService().SystemId)) {
                    await SyncPmFirmContactsToContacts(conformedContext);
                }

                // Needs both the employee and project options, and checks permission under
                // BILLINGCONTACT. Only EmployeeToEmployeeSyncOptions is tested here, so enabling
                // only PrEmployeeToEmployeeSyncOptions does not trigger this step.
                if (Config.EmployeeToEmployeeSyncOptions?.Sync == true && Config.JobToProjectSyncOptions?.Sync == true && IntConfig.ConfSyncAllowed(Datatype.BILLINGCONTACT, ServiceContext.GetService().SystemId)) {
                    await SyncPmProjectFirmToProjectEmployee(conformedContext);
                }

                // Needs both the PM firm contact options and the project options, and checks
                // permission under the same BILLINGCONTACT datatype as the firm contact step
                // above.
                if (Config.PmFirmContactSyncOptions?.Sync == true && Config.JobToProjectSyncOptions?.Sync == true && IntConfig.ConfSyncAllowed(Datatype.BILLINGCONTACT, ServiceContext.GetService().SystemId)) {
                    await SyncPmProjectFirmToProjectContact(conformedContext);
                }

                // Checks permission under VENDOR, the same datatype as the vendor sync, rather
                // than under PROJECT.
                if (Config.VendorToVendorSyncOptions?.Sync == true && Config.JobToProjectSyncOptions?.Sync == true && IntConfig.ConfSyncAllowed(Datatype.VENDOR, ServiceContext.GetService().SystemId)) {
                    await SyncPmFirmsToProjectVendor(conformedContext);
                }

                if (Config.SubContractToSubContractSyncOptions?.Sync == true && IntConfig.ConfSyncAllowed(Datatype.SUBCONTRACT, ServiceContext.GetService().SystemId)) {
                    await SyncSubContracts(conformedContext);
                }

                if (Config.PurchaseOrderToPurchaseOrderSyncOptions?.Sync == true && IntConfig.ConfSyncAllowed(Datatype.PURCHASEORDER, ServiceContext.GetService().SystemId)) {
                    await SyncPurchaseOrders(conformedContext);
                }

                // The options property is read by its declared name, PurchaseChangOrderOptions.
                if (Config.PurchaseChangOrderOptions?.Sync == true && IntConfig.ConfSyncAllowed(Datatype.PURCHASEORDERCHANGEORDER, ServiceContext.GetService().SystemId)) {
                    await SyncPurchaseOrderChangeOrders(conformedContext);
                }

                if (Config.SubcontractChangeOrderOptions?.Sync == true && IntConfig.ConfSyncAllowed(Datatype.SUBCONTRACTCHANGEORDER, ServiceContext.GetService().SystemId)) {
                    await SyncSubcontractChangeOrders(conformedContext);
                }

                // RFIs, submittals and job costs are gated only by their options, with no
                // permission check.
                if (Config.RfiSyncOptions?.Sync == true) {
                    await SyncRfiToConformedRfi(conformedContext);
                }

                if (Config.SubmittalSyncOptions?.Sync == true) {
                    await SyncSubmittals(conformedContext);
                }

                if (Config.JobCostSyncOptions?.Sync == true) {
                    await SyncJobCosts(conformedContext);
                }

                // Attachments use two levels of flags. The outer Sync must be true, and then each
                // attachment kind is enabled separately. If both inner flags are false, nothing
                // runs.
                if (Config.AttachmentOptions?.Sync == true) {
                    if(Config.AttachmentOptions?.SyncSubmittalAttachments == true) {
                        await SyncSubmittalAttachments(conformedContext);
                    }

                    if (Config.AttachmentOptions?.SyncRfiAttachments == true) {
                        await SyncRfiAttachments(conformedContext);
                    }
                }

                // Logged only when every enabled step has completed without throwing.
                Log.Info($"Finished Viewpoint Synchronizer for organization {OrganizationId}.");
                conformedContext = null;
            } catch (Exception ex) {
                Log.Error($"Error in Viewpoint Synchronizer for organization {OrganizationId}.", ex);
                // Rethrows with "throw;" rather than "throw ex;", so the caller receives the
                // original exception and stack trace after it has been logged.
                throw;
            }
        }
    }
}
