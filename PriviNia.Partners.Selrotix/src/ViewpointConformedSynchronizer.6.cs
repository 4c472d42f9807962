/*
 * Moves data into the conformed account database by building one sync object per entity and
 * awaiting ExecuteAsync on it. Each method passes that object the conformed context plus the
 * instance's ServiceId and OrganizationId. Options mostly come from the shared Config, so one
 * configuration drives nearly every method here. Within a method each step is awaited before the
 * next begins; the order across methods is left to their callers.
 */
using GnetLogger.Models;
using PriviNia.Core;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Partners.Selrotix.ConfigModels.ConformedSync;
using PriviNia.Partners.Selrotix.Models;
using PriviNia.Partners.Selrotix.SqlGenerators.Conformed;
using PriviNia.Partners.Selrotix.SqlGenerators.Conformed.AttachmentSyncs;
using System;
using System.Threading.Tasks;

namespace PriviNia.Partners.Selrotix
{
    public partial class ViewpointConformedSynchronizer : Synchronizer<ViewpointConformedSynchronizerConfig>
    {
        /// <summary>
        /// Runs three steps in sequence, each awaited before the next: header creation, then the
        /// change order sync, then the item sync.
        /// </summary>
        async Task SyncSubcontractInvoiceOrdersToConformedSubcontractInvoices(AccountDbContext conformed)
        {
            Log.Info("Creating Subcontract Change Order Headers.");
            // The header creator gets Log, VpContext and OrganizationId but not the conformed
            // context, and it finishes before the header sync object is built.
            await new ChangeOrderHeaderCreator(Log, VpContext, OrganizationId).CreateSubcontractChnageOrderHeadersFromLines();

            // Both change order syncs share Config.SubcontractChangeOrderOptions, so changing
            // those options affects headers and items alike.
            var sVCOToConformedSubChange = new SubcontractChangeOrderToSubcontractChangeOrder(ServiceId, OrganizationId, Config.SubcontractChangeOrderOptions, conformed);
            await ExecuteAsync(sVCOToConformedSubChange);
            // Here we assume SubcontractChangeOrderItemToSubChangeOrderItem depends on SubcontractChangeOrderToSubcontractChangeOrder being ran first (to be able to get any Change Order items we need)
            var sVCOItemToConformedSubChangeItem = new SubcontractChangeOrderItemToSubChangeOrderItem(ServiceId, OrganizationId, Config.SubcontractChangeOrderOptions, conformed);
            await ExecuteAsync(sVCOItemToConformedSubChangeItem);
        }

        async Task SyncOriginalEstimatesToBudget(AccountDbContext conformed)
        {
            var originEstimateToBudgets = new OriginalEstimatesToBudgetLines(ServiceId, OrganizationId, Config.OriginalEstimatesSyncOptions, conformed);
            await ExecuteAsync(originEstimateToBudgets);
        }

        async Task SyncCostTypesToConformedCostTypes(AccountDbContext conformed)
        {
            var sdbToConformed = new CostTypeToConformedCostType(ServiceId, OrganizationId, Config.CostTypeSyncOptions, conformed);
            await ExecuteAsync(sdbToConformed);
        }

        async Task SyncPhaseMasterToStandardCostCodes(AccountDbContext conformed)
        {
            // The as cast yields null rather than throwing when the configured object is not a
            // PhaseSyncOptions, and that null is then passed to the sync.
            var phaseCostTypeSyncOptions = Config.PhaseMasterToStandardCostCodesSyncOptions as PhaseSyncOptions;
            var sdbToConformed = new PhaseCostTypeToStanCcodeCostType(ServiceId, OrganizationId, phaseCostTypeSyncOptions, conformed);
            await ExecuteAsync(sdbToConformed);
        }

        async Task SyncSubmittalToConformedProjectDocument(AccountDbContext conformed)
        {
            var bcToConformed = new SubmittalToConformedSubmittal(ServiceId, OrganizationId, Config.SubmittalSyncOptions, conformed);
            await ExecuteAsync(bcToConformed);
        }

        async Task SyncRfiAttachmentToConformedAttachment(AccountDbContext conformed)
        {
            // Both attachment syncs read the same Config.AttachmentOptions, so one setting governs
            // RFI and submittal attachments.
            var rfiAttachment = new RfiAttachmentToConformedAttachment(ServiceId, OrganizationId, Config.AttachmentOptions, conformed);
            await ExecuteAsync(rfiAttachment);
        }

        async Task SyncSubmittalAttachmentToConformedAttachment(AccountDbContext conformed)
        {
            var rfiAttachment = new SubmittalAttachmentToConformedAttachment(ServiceId, OrganizationId, Config.AttachmentOptions, conformed);
            await ExecuteAsync(rfiAttachment);
        }

        async Task SyncProjectDirectoriesPoContacts(AccountDbContext conformed)
        {
            // These options are built in code, not read from Config, so this sync is always on and
            // flagged FullSync combined with Required whatever the configuration says.
            var syncOptions = new SyncOptions { Sync = true, SyncRunnerOption = SyncRunnerOptions.FullSync | SyncRunnerOptions.Required };

            var projectDirectoriesToProjectContact = new PmProjectFirmsToProjectContact(ServiceId, OrganizationId, syncOptions, conformed);
            await ExecuteAsync(projectDirectoriesToProjectContact);
        }

        async Task SyncProjectDirectoriesPoEmployees(AccountDbContext conformed)
        {
            // The same fixed options as the contact sync, built afresh here, so Config has no
            // effect on this sync.
            var syncOptions = new SyncOptions { Sync = true, SyncRunnerOption = SyncRunnerOptions.FullSync | SyncRunnerOptions.Required };

            var projectDirectoriesToProjectEmployee = new PmProjectFirmContactsToProjectEmployees(ServiceId, OrganizationId, syncOptions, conformed);
            await ExecuteAsync(projectDirectoriesToProjectEmployee);
        }
    }
}
