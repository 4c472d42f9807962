/*
 * Each method runs one part of a sync into the conformed account database. It builds a mapper from
 * the inherited ServiceId, OrganizationId, an options object and the AccountDbContext passed in,
 * then awaits ExecuteAsync on it. Where a part has two mappers, they are awaited one after the
 * other, so the second starts only after the first finishes. The change-order methods first run
 * ChangeOrderHeaderCreator against VpContext. Purchase orders are skipped, with an error logged,
 * when their status maps are absent.
 */
using System;
using System.Data.SqlClient;
using System.Threading.Tasks;
using Dapper;
using PriviNia.Core;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.SqlGenerator;
using PriviNia.Partners.Selrotix.ConfigModels.ConformedSync;
using PriviNia.Partners.Selrotix.Models;
using PriviNia.Partners.Selrotix.SqlGenerators.Conformed;
using PriviNia.Partners.Selrotix.SqlGenerators.Conformed.AttachmentSyncs;

namespace PriviNia.Partners.Selrotix
{
    public partial class ViewpointConformedSynchronizer : Synchronizer<ViewpointConformedSynchronizerConfig>
    {
         /// <summary>
         /// Headers are mapped first, then line items, and both mappers get the same
         /// PurchaseOrderToPurchaseOrderSyncOptions instance.
         /// </summary>
         async Task SyncPurchaseOrders(AccountDbContext conformed)
        {
            // The null-conditional operator sends both a missing options object and a missing
            // PurchaseOrderStatusMaps to the else branch, so neither mapper is built.
            if (Config.PurchaseOrderToPurchaseOrderSyncOptions?.PurchaseOrderStatusMaps != null)
            {
                var purchaseOrderMapper = new PurchaseOrderToConformedPurchaseOrder(ServiceId, OrganizationId,Config.PurchaseOrderToPurchaseOrderSyncOptions, conformed);
                await ExecuteAsync(purchaseOrderMapper);

                // Line items start only after the header mapper's ExecuteAsync has completed.
                var poLineItemMapper = new PoLineItemToConformedPoLineItem(ServiceId, OrganizationId, Config.PurchaseOrderToPurchaseOrderSyncOptions, conformed);
                await ExecuteAsync(poLineItemMapper);
            }

            else
            {
                // Only an error is logged and the method returns normally; no exception reaches
                // the caller.
                Log.Error("Purchase Order Status Maps Were Not Found For This Organizations Config.");
            }
        }

        /// <summary>
        /// There are three awaited steps in a fixed order: header creation, then the change-order
        /// mapper, then the item mapper, all using PurchaseChangOrderOptions.
        /// </summary>
        async Task SyncPurchaseOrderChangeOrders(AccountDbContext conformed)
        {
            Log.Info("Creating Purchase Order Change Order Headers.");
            var headerCreator =
                new ChangeOrderHeaderCreator(Log, VpContext, OrganizationId);
            // Header creation works through VpContext rather than the conformed context. Because
            // it is awaited, both mappers start only after it completes.
            await headerCreator.CreatePurchaseOrderChnageOrderHeadersFromLines();

            var changeOrderMapper = new PurchaseOrderChangeOrderToPurchaseOrderChangeOrder(ServiceId, OrganizationId,
                Config.PurchaseChangOrderOptions,
                conformed);
            await ExecuteAsync(changeOrderMapper);
            
            var changeOrderItemMapper = new PurchaseOrderChangeOrderItemToPoChangeOrderItem(ServiceId, OrganizationId,
                Config.PurchaseChangOrderOptions,
                conformed);
             await ExecuteAsync(changeOrderItemMapper);
        }
        
        /// <summary>
        /// This follows the same three-step order as the purchase-order change orders, but uses the
        /// subcontract header creator and SubcontractChangeOrderOptions.
        /// </summary>
        async Task SyncSubcontractChangeOrders(AccountDbContext conformed)
        {
            Log.Info("Creating Subcontract Change Order Headers.");
            var headerCreator =
                new ChangeOrderHeaderCreator(Log, VpContext, OrganizationId);
            // The mapper below starts only after this header step has completed.
            await headerCreator.CreateSubcontractChnageOrderHeadersFromLines();

            var changeOrderMapper = new SubcontractChangeOrderToSubcontractChangeOrder(ServiceId, OrganizationId,
                Config.SubcontractChangeOrderOptions,
                conformed);
            await ExecuteAsync(changeOrderMapper);
            
            var changeOrderItemMapper = new SubcontractChangeOrderItemToSubChangeOrderItem(ServiceId, OrganizationId,
                Config.SubcontractChangeOrderOptions,
                conformed);
             await ExecuteAsync(changeOrderItemMapper);
        }

        /// <summary>
        /// Each of the single-mapper syncs from here on takes its own options object straight from
        /// Config and passes it on as is.
        /// </summary>
        async Task SyncOriginalEstimates(AccountDbContext conformed)
        {
            var budgetLineMapper = new OriginalEstimatesToBudgetLines(ServiceId, OrganizationId, Config.OriginalEstimatesSyncOptions,
                conformed);
            await ExecuteAsync(budgetLineMapper);
        }

        async Task SyncCostTypes(AccountDbContext conformed)
        {
            var costTypeMapper = new CostTypeToConformedCostType(ServiceId, OrganizationId, Config.CostTypeSyncOptions, conformed);
            await ExecuteAsync(costTypeMapper);
        }
        
        async Task SyncPhaseCostTypes(AccountDbContext conformed)
        {
            var opts = Config.PhaseMasterToStandardCostCodesSyncOptions;
            var phaseCostTypeMapper = new PhaseCostTypeToStanCcodeCostType(ServiceId, OrganizationId, opts, conformed);
            await ExecuteAsync(phaseCostTypeMapper);
        }
        
        async Task SyncSubmittals(AccountDbContext conformed)
        {
            var submittalMapper = new SubmittalToConformedSubmittal(ServiceId, OrganizationId, Config.SubmittalSyncOptions, conformed);
            await ExecuteAsync(submittalMapper);
        }
        
        /// <summary>
        /// The RFI and submittal attachment syncs both take Config.AttachmentOptions, so a change
        /// there affects both.
        /// </summary>
        async Task SyncRfiAttachments(AccountDbContext conformed)
        {
            var rfiAttachment = new RfiAttachmentToConformedAttachment(ServiceId, OrganizationId, Config.AttachmentOptions, conformed);
            await ExecuteAsync(rfiAttachment);
        }
        
        async Task SyncSubmittalAttachments(AccountDbContext conformed)
        {
            var subAttachment = new SubmittalAttachmentToConformedAttachment(ServiceId, OrganizationId, Config.AttachmentOptions, conformed);
            await ExecuteAsync(subAttachment);
        }

        /// <summary>
        /// The options are built inline rather than read from Config, so this sync is enabled
        /// whatever the configuration says. The run types are combined as flags with bitwise OR:
        /// Nightly, IncrementalManualSyncOnly and FullManualSyncOnly.
        /// </summary>
        async Task SyncPmProjectFirmToProjectContact(AccountDbContext conformed)
        {
            var firmContactSynchMapper = new PmProjectFirmsToProjectContact(ServiceId, OrganizationId,
                new SyncOptions(){
                    Sync = true,
                    SyncRunnerOption = SyncRunnerOptions.Nightly | SyncRunnerOptions.IncrementalManualSyncOnly |
                                       SyncRunnerOptions.FullManualSyncOnly
                },
                conformed);
            await ExecuteAsync(firmContactSynchMapper);
        }
        
        /// <summary>
        /// This uses the same hard-coded, always-enabled options and flag combination as the
        /// firm-to-contact sync above.
        /// </summary>
        async Task SyncPmProjectFirmToProjectEmployee(AccountDbContext conformed)
        {
            var firmContactSynchMapper = new PmProjectFirmContactsToProjectEmployees(ServiceId, OrganizationId,
                new SyncOptions(){
                    Sync = true,
                    SyncRunnerOption = SyncRunnerOptions.Nightly | SyncRunnerOptions.IncrementalManualSyncOnly |
                                       SyncRunnerOptions.FullManualSyncOnly
                },
                conformed);
            await ExecuteAsync(firmContactSynchMapper);
        }

        /// <summary>
        /// This also uses the inline options, so any change to when firm syncs run must be made in
        /// each of these three methods.
        /// </summary>
        async Task SyncPmFirmsToProjectVendor(AccountDbContext conformed)
        {
            var projectVendorSyncMapper = new ProjectVendorToProjectVendor(ServiceId, OrganizationId,
                new SyncOptions(){
                    Sync = true,
                    SyncRunnerOption = SyncRunnerOptions.Nightly | SyncRunnerOptions.IncrementalManualSyncOnly |
                                       SyncRunnerOptions.FullManualSyncOnly
                },
                conformed);
            await ExecuteAsync(projectVendorSyncMapper);
        }
        
        /// <summary>
        /// Unlike the three firm syncs above, this one is driven by configuration through
        /// Config.PmFirmContactSyncOptions.
        /// </summary>
        async Task SyncPmFirmContactsToContacts(AccountDbContext conformed)
        {
            var projectVendorSyncMapper = new VpPmFirmContactToContact(ServiceId, OrganizationId,
             Config.PmFirmContactSyncOptions,
                conformed);
            await ExecuteAsync(projectVendorSyncMapper);
        }

        async Task SyncRfiToConformedRfi(AccountDbContext conformed)
        {
            var rfiSyncMapper = new ViewpointRfiToConformedRfi(ServiceId, OrganizationId, Config.RfiSyncOptions, conformed);
            // GenerateInsertSql is called on the RFI mapper before it runs; the response mapper
            // below gets no such call.
            rfiSyncMapper.GenerateInsertSql();
            await ExecuteAsync(rfiSyncMapper);
            // Responses are mapped only after the RFI mapper's ExecuteAsync has completed, and
            // they share the same RfiSyncOptions.
            var rfiSyncResponseMapper = new RfiResponseToConformedRfiResponse(ServiceId, OrganizationId, Config.RfiSyncOptions, conformed);
             await ExecuteAsync(rfiSyncResponseMapper);
        }
        
        async Task SyncJobsToProjects(AccountDbContext conformed)
        {
            // Config.JobToProjectSyncOptions is handed to JobToProject unchecked, and the result
            // is executed like the other single-mapper syncs.
            var jobOptions = Config.JobToProjectSyncOptions;
            var rfiSync = new JobToProject(ServiceId, OrganizationId, jobOptions, conformed);
            await ExecuteAsync(rfiSync);
        }
        
    }
}
