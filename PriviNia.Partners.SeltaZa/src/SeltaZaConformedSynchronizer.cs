/*
 * Runs a scheduled sync that copies customer, vendor, workforce, job, equipment, contact and cost
 * code data from the service database into the conformed database, one relationship at a time in a
 * fixed order. RunAsync first loads the organization's integration setup and works out which data
 * types that setup allows for this service's system. Each step then runs only when its own sync
 * option is on and, for most steps, when its data type is allowed. Each relationship gets a
 * freshly created conformed context. The integration component settings are kept in fields and
 * handed to the relationships that take them.
 */
using System;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using PriviNia.Core;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.Integrations.SpectrumApeMobile;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.SqlGenerator;
using PriviNia.Partners.SeltaZa.ConfigModels;
using PriviNia.Partners.SeltaZa.Models;
using PriviNia.Partners.SeltaZa.RemoteDatabase;
using PriviNia.Partners.SeltaZa.SqlGenerators;

namespace PriviNia.Partners.SeltaZa
{
    /// <summary>
    /// Registers this class with the service runner under this display name, with
    /// SeltaZaConformedSyncConfig as its config type.
    /// </summary>
    [ServiceRunner("SeltaZa Conformed Synchronizer", typeof(SeltaZaConformedSyncConfig))]
    public class SeltaZaConformedSynchronizer : Synchronizer<SeltaZaConformedSyncConfig>
    {
        /// <summary>
        /// Holds the integration component settings read in RunAsync. Each one is passed to a
        /// single relationship: projects to JobToProject, cost codes to JobPhaseToCostCode,
        /// employees to EmployeeToEmployee and equipment to EquipmentToItems.
        /// </summary>
        private ProjectIntegrationComponent _projectIntegrationComponent;
        private CostCodeIntegrationComponent _costCodeIntegrationComponent;
        private EmployeeIntegrationComponent _employeeIntegrationComponent;
        private EquipmentIntegrationComponent _equipmentIntegrationComponent;

        /// <summary>
        /// The composition container supplies both arguments by the contract names
        /// "serviceConfiguration" and "jobId", and the base class receives them unchanged.
        /// </summary>
        [ImportingConstructor]
        public SeltaZaConformedSynchronizer([Import("serviceConfiguration")]
            ServiceConfigurationBase serviceConfiguration, [Import("jobId")] Guid jobId)
            : base(serviceConfiguration, jobId)
        {
        }

        public override async Task RunAsync()
        {
            var integrationConfiguration = new IntegrationConfigHack();

            // Init must finish before the component configs and the allowed flags below are read,
            // because those reads come from the loaded setup.
            await integrationConfiguration?.Init(OrganizationId);


            // The flags below are checked against this service's own system id, so the same
            // organization setup can allow a data type for one system and not for another.
            var systemId = ServiceContext.GetService().SystemId;

            _projectIntegrationComponent = integrationConfiguration?.GetIntegrationComponentConfig<ProjectIntegrationComponent>();
            _costCodeIntegrationComponent = integrationConfiguration?.GetIntegrationComponentConfig<CostCodeIntegrationComponent>();
            _employeeIntegrationComponent = integrationConfiguration?.GetIntegrationComponentConfig<EmployeeIntegrationComponent>();
            _equipmentIntegrationComponent = integrationConfiguration?.GetIntegrationComponentConfig<EquipmentIntegrationComponent>();


            var projectSyncConfigured = integrationConfiguration.ConfSyncAllowed(IntegrationConfigHack.Datatype.Projects, systemId);
            var costCodeSyncConfigured = integrationConfiguration.ConfSyncAllowed(IntegrationConfigHack.Datatype.CostCodes, systemId);
            var employeeSyncConfigured = integrationConfiguration.ConfSyncAllowed(IntegrationConfigHack.Datatype.Employees, systemId);
            var equipmentSyncConfigured = integrationConfiguration.ConfSyncAllowed(IntegrationConfigHack.Datatype.Equipment, systemId);

            // Comparing with true treats a null Config, a null options object or an unset flag as
            // off. The customer addresses are inserted before the customers are synced, so they
            // are already in place when that step runs. The vendor, employee and job pairs below
            // follow the same order.
            if (Config?.CustomerSyncOptions?.Sync == true)
            {
                await ExecuteInsertAsync<Models.Customer, Address>(new CustomerToAddress(OrganizationId, GetConformedContext()));
                await ExecuteAsync<Models.Customer, Core.ConformedDbModels.Customer>(new CustomerToCustomer(ServiceId, OrganizationId, Config?.CustomerSyncOptions, GetConformedContext()));
            }
            if (Config?.VendorSyncOptions?.Sync == true)
            {
                await ExecuteInsertAsync<Models.Vendor, Address>(new VendorToAddress(OrganizationId, GetConformedContext()));
                await ExecuteAsync<Models.Vendor, Core.ConformedDbModels.Vendor>(new VendorToVendor(ServiceId, OrganizationId, Config?.VendorSyncOptions, GetConformedContext()));
            }
            // Cost centers from this source are gated on the equipment flag. Job cost centers at
            // the job step are not gated by any integration flag.
            if (Config?.CostCenterOptions?.Sync == true && equipmentSyncConfigured)
            {
                await ExecuteAsync<Models.CostCenter, Core.ConformedDbModels.CostCenter>(new CostCenterToCostCenter(ServiceId, OrganizationId, Config?.CostCenterOptions, GetConformedContext()));
            }
            // Departments are needed when either employees or equipment are allowed. The GL and PR
            // sources both write to the same Department table with the same options.
            if (Config?.DepartmentSyncOptions?.Sync == true && (employeeSyncConfigured || equipmentSyncConfigured))
            {
                await ExecuteAsync<GlDepartment, Department>(new GlDepartmentToDepartment(ServiceId, OrganizationId, Config?.DepartmentSyncOptions, GetConformedContext()));
                await ExecuteAsync<PrDepartment, Department>(new PrDepartmentToDepartment(ServiceId, OrganizationId, Config?.DepartmentSyncOptions, GetConformedContext()));
            }
            if (Config?.UnionSyncOptions?.Sync == true && employeeSyncConfigured)
            {
                await ExecuteAsync<Models.Union, Core.ConformedDbModels.Union>(new UnionToConfUnion(ServiceId, OrganizationId, Config?.UnionSyncOptions, GetConformedContext()));
            }
            if (Config?.WageClassSyncOptions?.Sync == true && employeeSyncConfigured)
            {
                await ExecuteAsync<WageClass, EmployeeClass>(new WageClassToEmployeeClass(ServiceId, OrganizationId, Config?.WageClassSyncOptions, GetConformedContext()));
            }
            if (Config?.EmployeeSyncOptions?.Sync == true && employeeSyncConfigured)
            {
                await ExecuteInsertAsync<Models.Employee, Address>(new EmployeeToAddress(OrganizationId, GetConformedContext()));
                await ExecuteAsync<Models.Employee, Core.ConformedDbModels.Employee>(new EmployeeToEmployee(ServiceId, OrganizationId, Config?.EmployeeSyncOptions, GetConformedContext(), _employeeIntegrationComponent));
            }
            // Jobs are gated only by their own option. They feed both the cost center table here
            // and, when allowed, projects and project employees in the next steps.
            if (Config?.JobSyncOptions?.Sync == true)
            {
                await ExecuteInsertAsync<Job, Address>(new JobToAddress(OrganizationId, GetConformedContext()));
                await ExecuteAsync<Job, Core.ConformedDbModels.CostCenter>(new JobToCostCenter(ServiceId, OrganizationId, Config?.JobSyncOptions, GetConformedContext()));
            }
            if (Config?.ProjectSyncOptions?.Sync == true && projectSyncConfigured)
            {
                await ExecuteAsync<Job, Project>(new JobToProject(ServiceId, OrganizationId, Config?.ProjectSyncOptions, GetConformedContext(), _projectIntegrationComponent));
            }

            // This runs after the project step, so the projects from the same run are already in
            // place when their employees are synced.
            if (Config?.JobToProjectEmployees?.Sync == true && projectSyncConfigured)
            {
                await ExecuteAsync<Job, ProjectEmployee>(new JobToProjectEmployee(ServiceId, OrganizationId, Config?.JobToProjectEmployees, GetConformedContext()));
            }
            if (Config?.WorkOrderSyncOptions?.Sync == true)
            {
                await ExecuteAsync<Models.WorkOrder, Core.ConformedDbModels.WorkOrder>(new WorkOrderToWorkOrder(ServiceId, OrganizationId, Config?.WorkOrderSyncOptions, GetConformedContext()));
            }

            // equipmentCategorySync does not depend on the equipment flag, so categories can still
            // sync when equipment is not allowed.
            bool equipmenySync = Config?.EquipmentSyncOptions?.Sync == true && equipmentSyncConfigured ;
            bool equipmentCategorySync = Config?.EquipmentCategorySyncOptions?.Sync == true;
            bool equipmentTypeSync = Config?.EquipmentSyncOptions?.SyncEquipmentTypes == true && equipmentSyncConfigured;

            // Only one category source runs per run. For example, with equipment sync on and type
            // sync off, categories are first gathered from equipment into the service database
            // table, then copied to the conformed table. With type sync on, only the equipment
            // type step below runs.
            if (!equipmentTypeSync && (equipmenySync || equipmentCategorySync))
            {
                await ExecuteInsertAsync<Equipment, Models.Category>(new EquipmentToSdbCategory(OrganizationId));
                await ExecuteInsertAsync<Models.Category, Core.ConformedDbModels.Category>(
                            new SdbCategoryToCategory(ServiceId, OrganizationId, Config?.EquipmentCategorySyncOptions, GetConformedContext()));
            }

            if (equipmentTypeSync)
            {
                // The equipment type step uses default SyncOptions rather than any configured
                // options.
                await ExecuteInsertAsync<EquipmentType, Core.ConformedDbModels.Category>(
                            new EquipmentTypeToCategory(ServiceId, OrganizationId, new SyncOptions(), GetConformedContext()));
            }

            // Manufacturers are staged from equipment and then copied whenever equipment sync or
            // their own option is on. The manufacturer options are passed even when only equipment
            // sync triggered the step. The model step below works the same way.
            if (equipmenySync || Config?.EquipmentManufacturerSyncOptions?.Sync == true)
            {
                await ExecuteInsertAsync<Equipment, Models.Manufacturer>(new EquipmentToSdbManufacturer(OrganizationId));
                await ExecuteInsertAsync<Models.Manufacturer, Core.ConformedDbModels.Manufacturer>(
                    new SdbManufacturerToManufacturer(ServiceId, OrganizationId, Config?.EquipmentManufacturerSyncOptions,
                        GetConformedContext()));
            }

            if (equipmenySync || Config?.EquipmentModelSyncOptions?.Sync == true)
            {
                await ExecuteInsertAsync<Equipment, Models.Model>(new EquipmentToSdbModel(OrganizationId));
                await ExecuteInsertAsync<Models.Model, Core.ConformedDbModels.Model>(
                    new SdbModelToModel(ServiceId, OrganizationId, Config?.EquipmentModelSyncOptions,
                        GetConformedContext()));
            }

            if (Config?.LocationSyncOptions?.Sync == true && equipmentSyncConfigured)
            {
                await ExecuteAsync<Models.Location, Core.ConformedDbModels.Location>(
                    new LocationToConfLocation(ServiceId, OrganizationId, Config?.LocationSyncOptions, GetConformedContext()));
            }

            // Equipment items run after the category, manufacturer, model and location steps, so
            // the rows from those steps are already written when the items are synced.
            if (equipmenySync)
            {
                await ExecuteAsync<Equipment, Item>(new EquipmentToItems(ServiceId, OrganizationId, Config?.EquipmentSyncOptions,
                    GetConformedContext(), _equipmentIntegrationComponent));
            }

            
            if (Config?.ContactSyncOptions?.Sync == true)
            {
                await ExecuteAsync<CrContact, Core.ConformedDbModels.Contact>(
                    new CustomerContactsToContacts(ServiceId, OrganizationId, Config.ContactSyncOptions, GetConformedContext()));
            }
            
            if (Config?.CostCodeOptions?.Sync == true && costCodeSyncConfigured)
            {
                await ExecuteAsync<JobPhase, Core.ConformedDbModels.CostCode>(new JobPhaseToCostCode(ServiceId, OrganizationId, Config?.CostCodeOptions, GetConformedContext(), _costCodeIntegrationComponent));
            }
        }

        /// <summary>
        /// Each call builds a new context, so no context is shared between relationships.
        /// </summary>
        private AccountDbContext GetConformedContext()
        {
            return new AccountDbContext();
        }

        // The base class's insert of service database records into the conformed database,
        // declared again beside the insert below so the compiler picks between them by their
        // types and constraints.
        private new Task ExecuteInsertAsync<TSource, TTarget>(SdbToConformedRelationship<TSource, TTarget> relationship)
            where TSource : class, Core.ServiceDatabase.IServiceDatabaseObject
            where TTarget : ConformedBase
            => base.ExecuteInsertAsync(relationship);

        /// <summary>
        /// Runs a plain relationship (service database to service database, or to the conformed
        /// addresses) on the database that holds its destination table: its setup scripts, then
        /// the insert of the missing rows, in one transaction.
        /// </summary>
        private async Task ExecuteInsertAsync<TSource, TDestination>(SqlGenerator.FieldRelationships.TableRelationshipDefinition<TSource, TDestination> relationship)
            where TSource : class
            where TDestination : class
        {
            // The relationship's runtime class name labels the start and end log lines.
            var name = relationship.GetType().Name;
            Log.Info($"Starting {name}.");

            // The cast throws if the provider is not an EntityTableProvider. First picks the first
            // context whose DbSet types include TDestination and throws if no context has one. For
            // example, an Address destination selects whichever context exposes Address.
            var context = ((SqlGenerator.EntityTableProvider)relationship.TableProvider).Contexts
                .First(c => c.GetType().GetDbSetTypes().Contains(typeof(TDestination)));

            // The setup scripts and the insert share one transaction. If any command throws before
            // Commit, disposing the transaction rolls all of them back.
            using (var transaction = context.Database.BeginTransaction())
            {
                // The scripts run one command at a time, in the order GetSetupScripts returns
                // them, and each finishes before the insert.
                foreach (var script in relationship.GetSetupScripts())
                {
                    await context.Database.ExecuteSqlCommandAsync(script);
                }

                // The logged count is the number of affected rows that the database reports for
                // the generated insert command.
                var inserted = await context.Database.ExecuteSqlCommandAsync(relationship.GenerateInsertSql());
                transaction.Commit();
                Log.Info($"{name} inserted {inserted} records.");
            }
        }
    }
}
