/*
 * Copies master data into the conformed account database passed in as an AccountDbContext, one
 * private step per kind of record. Most steps read their own options object from Config, build a
 * sync object from ServiceId, OrganizationId, those options and the context, and await the
 * inherited ExecuteAsync. The manufacturer and model steps first fill an intermediate table: they
 * build an SQL generator from OrganizationId, hand it and a C# script from the options to
 * TryExecuteScriptAsync, run ExecuteInsertAsync, and only then start the conformed sync. Every
 * call is awaited before the next begins, so the steps within one method never overlap.
 */
using PriviNia.Core;
using PriviNia.Core.Plugins.ServiceRunner;
using SqlGenerator;
using System;
using System.Threading.Tasks;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Partners.Selrotix.ConfigModels.ConformedSync;
using PriviNia.Partners.Selrotix.Models;
using PriviNia.Partners.Selrotix.SqlGenerators.Conformed;


namespace PriviNia.Partners.Selrotix
{
    public partial class ViewpointConformedSynchronizer : Core.Plugins.ServiceRunner.Synchronizer<ViewpointConformedSynchronizerConfig>
    {
        /// <summary>
        /// Contracts and contract items share one options object, and the item sync is created and
        /// run only after the contract sync has finished.
        /// </summary>
        private async Task SyncMasterContracts(AccountDbContext conformed)
        {
            var options = Config.MasterContractSyncOptions;

            var contractSync = new MasterContractToConformedContract
                (ServiceId, OrganizationId, options, conformed);
            await ExecuteAsync(contractSync);

            var contractItemSync = new ContractItemToConformedContractItem
                (ServiceId, OrganizationId, options, conformed);
            await ExecuteAsync(contractItemSync);
        }
        /// <summary>
        /// Plain single-step pattern: one options property, one sync object, one awaited
        /// ExecuteAsync.
        /// </summary>
        private async Task SyncContactsToContacts(AccountDbContext conformed)
        {
            var options = Config.ContactSyncOptions;
            var contactSync = new VpContactToContact
                (ServiceId, OrganizationId, options, conformed);
            await ExecuteAsync(contactSync);
        }
        private async Task SyncJobMasterDepartmentsToDepartments(AccountDbContext conformed)
        {
            var options = Config.JobMasterDepartmentSyncOptions;
            var jmDeptSync = new VpJobMasterDepartmentToDepartment
                (ServiceId, OrganizationId, options, conformed);
            await ExecuteAsync(jmDeptSync);
        }

        /// <summary>
        /// Same two-step order as SyncMasterContracts: subcontracts first, then their items, both
        /// built from SubContractToSubContractSyncOptions.
        /// </summary>
        private async Task SyncSubContracts(AccountDbContext conformed)
        {
            var options = Config.SubContractToSubContractSyncOptions;
            var sdbScSync = new SubContractSdbToConformedSubContract(ServiceId, OrganizationId, options, conformed);
            await ExecuteAsync(sdbScSync);

            var sdbScItemSync = new SubContractItemSdbToConformedSubContractItem(ServiceId, OrganizationId, options, conformed);
            await ExecuteAsync(sdbScItemSync);
        }

        private async Task SyncJobPhases(AccountDbContext conformed)
        {
            var options = Config.JobPhaseToCostCodeSyncOptions;

            var costCodeSync = new JobPhaseToCostCode
                (ServiceId, OrganizationId, options, conformed);
            await ExecuteAsync(costCodeSync);
        }

        private async Task SyncMasterPhasesToStandardCostCodes(AccountDbContext conformed)
        {
            // Takes its options from PhaseMasterToStandardCostCodesSyncOptions, not from the
            // JobPhaseToCostCodeSyncOptions used by SyncJobPhases.
            var options = Config.PhaseMasterToStandardCostCodesSyncOptions;

            // Transfer phase master to conformed standard cost code
            var standardCostCodeSync = new PhaseMasterToConformedStandardCostCode
                (ServiceId, OrganizationId, options, conformed);
            await ExecuteAsync(standardCostCodeSync);
        }

        private async Task SyncEquipmentCategories(AccountDbContext conformed)
        {
            var options = Config.EquipmentCategoriesToCategorySyncOptions;

            var categorySync = new EquipmentCategoryToCategory
                (ServiceId, OrganizationId, options, conformed);
            await ExecuteAsync(categorySync);
        }

        private async Task SyncEquipment(AccountDbContext conformed)
        {
            var options = Config.EquipmentToItemSyncOptions;

            var equipmentSync = new EquipmentToItem
                (ServiceId, OrganizationId, options, conformed);
            await ExecuteAsync(equipmentSync);
        }
        /// <summary>
        /// Two stages. The generator gets only OrganizationId, with no options or context; from the
        /// options it takes just the script text passed to TryExecuteScriptAsync.
        /// </summary>
        private async Task SyncManufacturers(AccountDbContext conformed)
        {
            var options = Config.EquipmentToManufacturerSyncOptions;

            // Transfer equipment to sdb manufacturer
            var sdbManufacturerSync = new Selrotix.SqlGenerators.Conformed.EquipmentToSdbManufacturer(OrganizationId);
            // The script is given the generator before ExecuteInsertAsync runs it, so it is
            // applied ahead of the insert.
            await TryExecuteScriptAsync(sdbManufacturerSync, options.EquipmentToSdbManufacturerCSharpScript);
            await ExecuteInsertAsync(sdbManufacturerSync);

            // Transfer sdb manufacturer  to conformed manufacturer
            var manufacturerSync = new SdbManufacturerToManufacturer
                (ServiceId, OrganizationId, options, conformed);
            // Built and run only after the intermediate insert above has completed.
            await ExecuteAsync(manufacturerSync);
        }

        /// <summary>
        /// Mirrors SyncManufacturers. EquipmentToModelSyncOptions is read once for the script and
        /// again as optionsModel for the conformed sync. Both reads use the same Config property.
        /// </summary>
        private async Task SyncModels(AccountDbContext conformed)
        {
            // Transfer equipment to sdb model
            var sdbModelSync = new EquipmentToSdbModel(OrganizationId);
            await TryExecuteScriptAsync(sdbModelSync, Config.EquipmentToModelSyncOptions.EquipmentToSdbModelCSharpScript);
            await ExecuteInsertAsync(sdbModelSync);

            // Transfer sdb model view to conformed model
            var optionsModel = Config.EquipmentToModelSyncOptions;
            var modelSync = new SdbModelToModel
                (ServiceId, OrganizationId, optionsModel, conformed);
            await ExecuteAsync(modelSync);
        }
        private async Task SyncEmployees(AccountDbContext conformed)
        {
            var options = Config.EmployeeToEmployeeSyncOptions;

            var employeeSync = new EmployeeToEmployee
                (ServiceId, OrganizationId, options, conformed);
            await ExecuteAsync(employeeSync);
        }

        /// <summary>
        /// Kept apart from SyncEmployees. It uses its own PrEmployeeToEmployeeSyncOptions and its
        /// own sync object.
        /// </summary>
        private async Task SyncPrEmployees(AccountDbContext conformed)
        {
            var options = Config.PrEmployeeToEmployeeSyncOptions;

            var prEmployeeSync = new PrEmployeeToEmployee
                (ServiceId, OrganizationId, options, conformed);
            await ExecuteAsync(prEmployeeSync);
        }

        private async Task SyncJobsToLocations(AccountDbContext conformed)
        {
            var options = Config.JobToLocationSyncOptions;

            var placeSync = new JobToLocation
                (ServiceId, OrganizationId, options, conformed);
            await ExecuteAsync(placeSync);
        }

        /// <summary>
        /// Inserts job shipping addresses first, then syncs cost centers. Unlike the manufacturer
        /// and model generators, JobShippingAddressToAddress is given the conformed context and has
        /// no script step.
        /// </summary>
        private async Task SyncJobsToCostCenters(AccountDbContext conformed)
        {
            // Transfer shipping address
            var sdbAddrSync = new JobShippingAddressToAddress(OrganizationId, conformed);
            // Awaited before the cost center options are read and its sync is built, so the
            // address insert has finished by then.
            await ExecuteInsertAsync(sdbAddrSync);

            var options = Config.JobToCostCenterSyncOptions;
            var costCenterSync = new JobToCostCenter
                (ServiceId, OrganizationId, options, conformed);
            await ExecuteAsync(costCenterSync);
        }

        /// <summary>
        /// Customers and vendors each follow the single-step pattern with their own options
        /// property.
        /// </summary>
        private async Task SyncCustomers(AccountDbContext conformed)
        {
            var options = Config.CustomerToCustomerSyncOptions;

            var customerSync = new CustomerToCustomer
                (ServiceId, OrganizationId, options, conformed);
            await ExecuteAsync(customerSync);
        }
        private async Task SyncVendors(AccountDbContext conformed)
        {
            var options = Config.VendorToVendorSyncOptions;

            var vendorSync = new VendorToVendor
                (ServiceId, OrganizationId, options, conformed);
            await ExecuteAsync(vendorSync);
        }
    }
}
