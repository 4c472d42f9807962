/*
 * Copies records from the Selrotix source into the conformed account database, one kind of record
 * per method. Each method takes its options section from Config, builds a mapper with the shared
 * ServiceId and OrganizationId plus the AccountDbContext, and awaits ExecuteAsync with explicit
 * source and target types. Manufacturer and model syncs run in two stages: an intermediate mapper
 * built from equipment goes through a script step and an insert before a second mapper moves its
 * rows into the conformed table. Each method awaits every step, so the steps inside one method run
 * one after another.
 */
using System.Data.SqlClient;
using System.Threading.Tasks;
using Dapper;
using PriviNia.Core;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.SqlGenerator;
using PriviNia.Partners.Selrotix.ConfigModels;
using PriviNia.Partners.Selrotix.ConfigModels.ConformedSync;
using PriviNia.Partners.Selrotix.Models;
using PriviNia.Partners.Selrotix.SqlGenerators.Conformed;
using Microsoft.SqlServer.Server;
using Employee = PriviNia.Core.ConformedDbModels.Employee;
using Equipment = PriviNia.Partners.Selrotix.Models.Equipment;
using EquipmentCategory = PriviNia.Partners.Selrotix.Models.EquipmentCategory;
using Model = PriviNia.Core.ConformedDbModels.Model;

namespace PriviNia.Partners.Selrotix
{
    [ServiceRunner("Selrotix Conformed Synchronizer", typeof(ViewpointConformedSynchronizerConfig))]
    public partial class ViewpointConformedSynchronizer : Synchronizer<ViewpointConformedSynchronizerConfig>
    {
        /// <summary>
        /// Job phases become conformed CostCode rows; the generic arguments give the source type
        /// first and the target type second.
        /// </summary>
        private async Task SyncJobPhasesToCostCodes(AccountDbContext conformed)
        {
            var jobPhaseToCostCodeSyncOptions = Config.JobPhaseToCostCodeSyncOptions;
            var jobPhaseToCostCode = new JobPhaseToCostCode(ServiceId, OrganizationId, jobPhaseToCostCodeSyncOptions, conformed);
            await ExecuteAsync<Models.JobPhase, CostCode>(jobPhaseToCostCode);
        }

        /// <summary>
        /// Phase master records feed StandardCostCode, which is kept apart from the job-level
        /// CostCode sync above.
        /// </summary>
        private async Task SyncPhaseMasterToStandardCostCodes(AccountDbContext conformed)
        {
            var phaseMasterToConformedStandardCostCodeSyncOptions = Config.PhaseMasterToStandardCostCodesSyncOptions;
            var phaseMasterToConformedStandardCostCode = new PhaseMasterToConformedStandardCostCode(ServiceId, OrganizationId,
                phaseMasterToConformedStandardCostCodeSyncOptions, conformed);
            await ExecuteAsync<Phase, StandardCostCode>(phaseMasterToConformedStandardCostCode);
        }

        private async Task SyncEquipmentCategoriesToCategories(AccountDbContext conformed)
        {
            var equipmentCategoriesToCategorySyncOptions = Config.EquipmentCategoriesToCategorySyncOptions;
            var equipmentCategoryToCategory = new EquipmentCategoryToCategory(ServiceId, OrganizationId, equipmentCategoriesToCategorySyncOptions, conformed);
            await ExecuteAsync<EquipmentCategory, Category>(equipmentCategoryToCategory);
        }

        /// <summary>
        /// Equipment rows become conformed Item rows. Equipment here is the Selrotix model type,
        /// through the alias at the top of the file.
        /// </summary>
        private async Task SyncEquipmentToItems(AccountDbContext conformed)
        {
            var equipmentToItemSyncOptions = Config.EquipmentToItemSyncOptions;
            var equipmentToItem = new EquipmentToItem(ServiceId, OrganizationId, equipmentToItemSyncOptions, conformed);
            await ExecuteAsync<Equipment, Item>(equipmentToItem);
        }

        private async Task SyncEquipmentToManufacturers(AccountDbContext conformed)
        {
            var equipmentToManufacturerSyncOptions = Config.EquipmentToManufacturerSyncOptions;
            // The intermediate mapper takes only OrganizationId, with no ServiceId, options or
            // conformed context, unlike the second-stage mapper.
            var equipmentToSdbManufacturer = new EquipmentToSdbManufacturer(OrganizationId);
            // The script step is awaited before the insert, so the insert starts only after the
            // script call has finished.
            await TryExecuteScriptAsync(equipmentToSdbManufacturer, equipmentToManufacturerSyncOptions.EquipmentToSdbManufacturerCSharpScript);
            await ExecuteInsertAsync(equipmentToSdbManufacturer);

            // This second stage reuses the same options object as the first stage, but it also
            // takes ServiceId and the conformed context.
            var sdbManufacturerToManufacturer = new SdbManufacturerToManufacturer(ServiceId, OrganizationId, equipmentToManufacturerSyncOptions,
                conformed);
            // No type arguments are written here, so the compiler infers them from the mapper
            // passed in.
            await ExecuteAsync(sdbManufacturerToManufacturer);
        }

        private async Task SyncEquipmentToModels(AccountDbContext conformed)
        {
            var equipmentToModelSyncOptions = Config.EquipmentToModelSyncOptions;
            var equipmentToSdbModel = new EquipmentToSdbModel(OrganizationId);
            // The script is read through Config instead of the local equipmentToModelSyncOptions
            // variable.
            await TryExecuteScriptAsync(equipmentToSdbModel, Config.EquipmentToModelSyncOptions.EquipmentToSdbModelCSharpScript);
            await ExecuteInsertAsync(equipmentToSdbModel);

            var sdbModelToModel = new SdbModelToModel(ServiceId, OrganizationId, equipmentToModelSyncOptions, conformed);
            // The source type is SdbModelView rather than Equipment, so this stage reads the
            // intermediate data from the step above.
            await ExecuteAsync<SdbModelView, Model>(sdbModelToModel);
        }

        private async Task SyncEmployeesToEmployees(AccountDbContext conformed)
        {
            var employeeToEmployeeSyncOptions = Config.EmployeeToEmployeeSyncOptions;
            var employeeToEmployee = new EmployeeToEmployee(ServiceId, OrganizationId, employeeToEmployeeSyncOptions, conformed);
            await ExecuteAsync<Models.Employee, Employee>(employeeToEmployee);
        }

        /// <summary>
        /// This method and SyncEmployeesToEmployees both write the conformed Employee type, from
        /// PrEmployee and Models.Employee respectively. Each uses its own options section.
        /// </summary>
        private async Task SyncPrEmployeesToEmployees(AccountDbContext conformed)
        {
            var prEmployeeToEmployeeSyncOptions = Config.PrEmployeeToEmployeeSyncOptions;
            var employeeToEmployee = new PrEmployeeToEmployee(ServiceId, OrganizationId, prEmployeeToEmployeeSyncOptions, conformed);
            await ExecuteAsync<PrEmployee, Employee>(employeeToEmployee);
        }
    }
}
