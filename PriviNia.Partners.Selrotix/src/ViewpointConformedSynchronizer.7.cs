/*
 * Copies Viewpoint data into the conformed account database through a series of sync steps. Each
 * step builds one or two mapping objects from ServiceId, OrganizationId, a SyncOptions value and
 * the AccountDbContext passed in by the caller, then awaits ExecuteAsync on each. Where a step has
 * two mappings, the second starts only after the first has completed, and both share the same
 * context.
 */
using System;
using System.ComponentModel.Composition;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using PriviNia.Core;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.Messaging;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Partners.Selrotix.ConfigModels.ConformedSync;
using PriviNia.Partners.Selrotix.ConfigModels.ServiceSync;
using PriviNia.Partners.Selrotix.Models;
using PriviNia.Partners.Selrotix.SqlGenerators.Conformed;

namespace PriviNia.Partners.Selrotix
{
    public partial class ViewpointConformedSynchronizer : Core.Plugins.ServiceRunner.Synchronizer<ViewpointConformedSynchronizerConfig>
    {
        private async Task SyncProjectVendors(AccountDbContext conformed)
        {
            // Unlike the other steps, these options are built here instead of read from Config,
            // with Sync switched on.
            var projectVendorSyncOptions = new SyncOptions()
            {
                Sync = true,
                SyncRunnerOption = (SyncRunnerOptions)(((int)SyncRunnerOptions.OnlyNewRows) | ((int)SyncRunnerOptions.OnlyUpdateModifiedRows))
            };

            var projectVendorToProjectVendor = new ProjectVendorToProjectVendor(ServiceId, OrganizationId, projectVendorSyncOptions, conformed);
            await ExecuteAsync(projectVendorToProjectVendor);
        }

        private async Task SyncPmFirmContacts(AccountDbContext conformed)
        {
            // The configured options are converted with an explicit cast, whereas the other steps
            // pass their Config values as they are.
            var pmFirmContactToContact = new VpPmFirmContactToContact(ServiceId, OrganizationId, (SyncOptions)Config.PmFirmContactSyncOptions, conformed);
            await ExecuteAsync(pmFirmContactToContact);
        }

        private async Task SyncRfis(AccountDbContext conformed)
        {
            var viewpointRfiToConformedRfi = new ViewpointRfiToConformedRfi(ServiceId, OrganizationId,
                Config.RfiSyncOptions, conformed);
            // Insert SQL is generated on the RFI mapping before it runs; the response mapping
            // below gets no such call.
            viewpointRfiToConformedRfi.GenerateInsertSql();
            await ExecuteAsync(viewpointRfiToConformedRfi);

            // RFI responses run only after the RFI mapping has finished, and they use the same
            // RfiSyncOptions.
            var rfiResponseToConformedRfiResponse =
                new RfiResponseToConformedRfiResponse(ServiceId, OrganizationId, Config.RfiSyncOptions, conformed);
            await ExecuteAsync(rfiResponseToConformedRfiResponse);
        }

        private async Task SyncJobs(AccountDbContext conformed)
        {
            var jobToProject = new JobToProject(ServiceId, OrganizationId, Config.JobToProjectSyncOptions, conformed);
            await ExecuteAsync(jobToProject);
        }

        private async Task SyncMasterContracts(AccountDbContext conformed)
        {
            var masterContractToContract = new MasterContractToConformedContract(ServiceId, OrganizationId, Config.MasterContractSyncOptions, conformed);
            await ExecuteAsync(masterContractToContract);
            // Contract items run after their master contracts have finished, and they reuse
            // MasterContractSyncOptions instead of having options of their own.
            var contractItemToContractItem = new ContractItemToConformedContractItem(ServiceId, OrganizationId, Config.MasterContractSyncOptions, conformed);
            await ExecuteAsync(contractItemToContractItem);
        }

        private async Task SyncContacts(AccountDbContext conformed)
        {
            var vpContactToLocalContact = new VpContactToContact(ServiceId, OrganizationId, Config.ContactSyncOptions, conformed);
            await ExecuteAsync(vpContactToLocalContact);
        }

        private async Task SyncJobMasterDepartments(AccountDbContext conformed)
        {
            var jobMasterDepartment = new VpJobMasterDepartmentToDepartment(ServiceId, OrganizationId, Config.JobMasterDepartmentSyncOptions, conformed);
            await ExecuteAsync(jobMasterDepartment);
        }

        private async Task SyncSubContracts(AccountDbContext conformed)
        {
            var subContractSdbToConformedSubContract = new SubContractSdbToConformedSubContract(ServiceId, OrganizationId, Config.SubContractToSubContractSyncOptions, conformed);
            await ExecuteAsync(subContractSdbToConformedSubContract);
            // Subcontract items follow the subcontract mapping and share
            // SubContractToSubContractSyncOptions with it.
            var subContractItemSdbToConformedSubContractItem = new SubContractItemSdbToConformedSubContractItem(ServiceId, OrganizationId, Config.SubContractToSubContractSyncOptions, conformed);
            await ExecuteAsync(subContractItemSdbToConformedSubContractItem);
        }
    }
}
