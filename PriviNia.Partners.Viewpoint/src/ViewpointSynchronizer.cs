/*
 * Copies records from a Viewpoint database into the conformed database for one organization,
 * grouped by record type: employees, customers, vendors, jobs, phases and equipment. RunAsync
 * first loads the organization's upload configuration and default company group configuration into
 * properties that generator construction needs, then calls each enabled Sync method in a fixed
 * order. Each Sync method first syncs any prerequisite types not yet in TypesSynced. It then
 * inserts address rows, runs an insert and usually an update through a SQL generator, and adds its
 * conformed type to TypesSynced. Generators are built by reflection. Those deriving from the
 * relationship definition bases run their own insert or update with the configured filters, and
 * the rest return SQL that Execute runs against the Viewpoint context.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using PriviNia.Core;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.Extensions;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.SqlGenerator;
using PriviNia.Partners.Viewpoint.ConfigModels;
using PriviNia.Partners.Viewpoint.Models;
using Customer = PriviNia.Core.ConformedDbModels.Customer;
using Employee = PriviNia.Core.ConformedDbModels.Employee;
using Vendor = PriviNia.Core.ConformedDbModels.Vendor;
using PriviNia.Partners.Viewpoint.SqlGenerators;
using SqlGenerator;
using SqlGenerator.FieldRelationships;
using System.Data.Entity;
using GnetLogger;
using GnetLogger.Models;
using PriviNia.Core.SqlGenerator.Legacy;

namespace PriviNia.Partners.Viewpoint
{
	[ServiceRunner("Viewpoint Synchronizer", typeof(ViewpointSynchronizerConfig))]
	public class ViewpointSynchronizer : IServiceRunner
	{
		private readonly ServiceConfigurationBase _serviceConfiguration;
		private readonly ViewpointSynchronizerConfig config;
		private readonly ILogger log;
		private readonly LogContext logContext;
		public int OrganizationId { get => _serviceConfiguration.Organization.Id; }
		public int ServiceId { get => _serviceConfiguration.Service.Id; }
		/// <summary>
		/// Conformed types already synced by this instance. SyncAllDependentTypes checks it so that
		/// a prerequisite synced earlier in the run is not synced again by a later dependent.
		/// </summary>
		public HashSet<Type> TypesSynced { get; set; }
		/// <summary>
		/// Assigned to Database.CommandTimeout, which Entity Framework measures in seconds, so each
		/// raw statement may run for 1200 seconds.
		/// </summary>
		const int minutesToTimeout = 1200;
		/// <summary>
		/// Set only by RunAsync. GetGenerator passes this and DefaultCompanyGroupConfiguration to
		/// some generator constructors, so calling a Sync method before RunAsync hands those
		/// constructors null.
		/// </summary>
		public ViewpointUploadConfig UploadConfig { get; private set; }
		public CompanyGroupConfiguration DefaultCompanyGroupConfiguration { get; private set; }

		[ImportingConstructor]
		public ViewpointSynchronizer
			([Import("serviceConfiguration")] ServiceConfigurationBase serviceConfiguration,
			[Import("jobId")] Guid jobId)
		{
			_serviceConfiguration = serviceConfiguration;
			config = serviceConfiguration.ConfigurationAs<ViewpointSynchronizerConfig>();
			TypesSynced = new HashSet<Type>();
			log = new Logger(GetType());
            logContext = new LogContext
			{
				jobid = jobId.ToString(),
				OrganizationId = OrganizationId
			};
		}

		public async Task RunAsync()
		{
			log.Info($"Beginning Viewpoint Synchronizer to {(_serviceConfiguration.IsAudit ? "Conformed Audit db" : "Conformed db")} for organization {OrganizationId}.", logContext: logContext);

			ViewpointContext sdb = new ViewpointContext();

			// SingleOrDefaultAsync returns null when no "Viewpoint Upload" configuration exists
			// for the organization, and throws if there is more than one.
			var uploadConfig = await new AccountDbContext().ServiceConfiguration.SingleOrDefaultAsync(s => s.Organization_Id == OrganizationId && s.Service.ServiceName == "Viewpoint Upload");
			if (uploadConfig == null)
			{
				throw new InvalidOperationException("Can't proceed without a Viewpoint Upload configuration to look at.");
			}
			UploadConfig = uploadConfig.ConfigurationAs<ViewpointUploadConfig>();

			// Depends on UploadConfig from the step above, because DefaultCompany is the key for
			// the lookup.
			var defaultCompanyGroupConfiguration =
				await
					sdb.CompanyGroupConfigurations.SingleOrDefaultAsync(
						c => c.OrganizationId == OrganizationId && c.CompanyId == UploadConfig.DefaultCompany);

			if (defaultCompanyGroupConfiguration == null)
			{
				throw new InvalidOperationException("Can't proceed without a group configuration for the default company " + UploadConfig.DefaultCompany + ". Please ensure that the latest version of Viewpoint Upload has run.");
			}
			
			DefaultCompanyGroupConfiguration = defaultCompanyGroupConfiguration;

			// The try only covers the sync steps, so a missing upload or group configuration
			// throws without the error log below.
			try
			{
				// A missing SyncCostCodes section counts as both options being off.
				var syncCostCodesFromJobPhases = config.SyncCostCodes?.SyncToConformed ?? false;
				var syncCostCodesFromPhaseMaster = config.SyncCostCodes?.SyncPhaseMasterToConformed ?? false;

				// Both sources write CostCode records, so only one may be enabled in a run.
				if (syncCostCodesFromJobPhases && syncCostCodesFromPhaseMaster)
				{
					throw new InvalidConfigurationException("Can't sync both Job Phase and Phase Master records to Cost Codes in Conformed.");
				}

				// Employees, customers and vendors run before cost centers, and cost centers run
				// before locations, cost codes and items. Each later step then finds its
				// prerequisites in TypesSynced and does not repeat them.
				if (config.SyncEmployees.SyncToConformed)
				{
					await SyncEmployees();
				}

				if (config.SyncCustomers.SyncToConformed)
				{
					await SyncCustomers();
				}

				if (config.SyncVendors.SyncToConformed)
				{
					await SyncVendors();
				}

				if (config.SyncCostCenters.SyncToConformed)
				{
					await SyncCostCenters();
				}

				if (config.SyncLocations.SyncToConformed)
				{
					await SyncLocations();
				}

				if (syncCostCodesFromJobPhases)
				{
					await SyncCostCodes();
				}

				if (syncCostCodesFromPhaseMaster)
				{
					await SyncCostCodesFromPhaseMaster();
				}

				if (config.SyncCategories.SyncToConformed)
				{
					await SyncEquipmentCategories();
				}

				if (config.SyncManufacturers.SyncToConformed)
				{
					await SyncManufacturers();
				}

				if (config.SyncModels.SyncToConformed)
				{
					await SyncModels();
				}

				if (config.SyncItems.SyncToConformed)
				{
					await SyncItems();
				}

				log.Info($"Finished Viewpoint Synchronizer to {(_serviceConfiguration.IsAudit ? "Conformed Audit db" : "Conformed db")} for organization {OrganizationId}.", logContext: logContext);
    }
			catch (Exception ex)
			{
				log.Error($"Error in Viewpoint Synchronizer to {(_serviceConfiguration.IsAudit ? "Conformed Audit db" : "Conformed db")} for organization {OrganizationId}.", ex, logContext);
				throw;
			}
		}

		/// <summary>
		/// Types that derive from ConformedBase but match none of the checks below do nothing.
		/// CostCode always goes through the job phase path here, never the phase master path.
		/// </summary>
		public async Task SynchronizeTypeToConformed(Type recordType)
		{
			if (!recordType.IsSubclassOf(typeof(ConformedBase)))
			{
				throw new ArgumentException($"Type {recordType.Name} does not inherit from ConformedBase.");
			}

			if (recordType == typeof(Customer))
			{
				await SyncCustomers();
			}
			if (recordType == typeof(Employee))
			{
				await SyncEmployees();
			}
			if (recordType == typeof(Vendor))
			{
				await SyncVendors();
			}
			if (recordType == typeof(CostCenter))
			{
				await SyncCostCenters();
			}
			if (recordType == typeof(Location))
			{
				await SyncLocations();
			}
			if (recordType == typeof(CostCode))
			{
				await SyncCostCodes();
			}
			if (recordType == typeof(Category))
			{
				await SyncEquipmentCategories();
			}
			if (recordType == typeof(Manufacturer))
			{
				await SyncManufacturers();
			}
			if (recordType == typeof(Model))
			{
				await SyncModels();
			}
			if (recordType == typeof(Item))
			{
				await SyncItems();
			}
		}

		public async Task SyncEmployees()
		{
			log.Info($"Beginning Employee Synchronization Process", logContext: logContext);
			// Addresses are only inserted, never updated, and the insert runs before the employee
			// insert.
			await ExecuteInsert<EmployeeAddressToAddress>();

			int insertCount = await ExecuteInsert<EmployeeToEmployee>();
			// The flag reaches the generator through its constructor in GetGenerator.
			int updateCount = await ExecuteUpdate<EmployeeToEmployee>(config.SyncEmployees.IsSystemOfRecord);

			TypesSynced.Add(typeof(Employee));
			log.Info($"Finished Employee Synchronization Process. {insertCount} records inserted, {updateCount} updated.", logContext: logContext);
		}

		public async Task SyncCustomers()
		{
			log.Info($"Beginning Customer Synchronization Process", logContext: logContext);
			await ExecuteInsert<CustomerShippingAddressToAddress>();
			await ExecuteInsert<CustomerBillingAddressToAddress>();

			int insertCount = await ExecuteInsert<CustomerToCustomer>();
			// The update runs after the insert, so it also covers rows that the insert just added.
			int updateCount = await ExecuteUpdate<CustomerToCustomer>(config.SyncCustomers.IsSystemOfRecord);

			TypesSynced.Add(typeof(Customer));
			log.Info($"Finished Customer Synchronization Process. {insertCount} records inserted, {updateCount} updated.", logContext: logContext);
		}

		public async Task SyncVendors()
		{
			log.Info($"Beginning Vendor Synchronization Process", logContext: logContext);
			await ExecuteInsert<VendorShippingAddressToAddress>();
			await ExecuteInsert<VendorBillingAddressToAddress>();

			int insertCount = await ExecuteInsert<VendorToVendor>();
			int updateCount = await ExecuteUpdate<VendorToVendor>(config.SyncVendors.IsSystemOfRecord);

			TypesSynced.Add(typeof(Vendor));
			log.Info($"Finished Vendor Synchronization Process. {insertCount} records inserted, {updateCount} updated.", logContext: logContext);
		}

		public async Task SyncCostCenters()
		{
			// Cost centers need customers and employees. Any not yet synced are synced first, even
			// when their own SyncToConformed option is off.
			var dependentTypes = new[] { typeof(Customer), typeof(Employee) };
			await SyncAllDependentTypes(dependentTypes);

			log.Info($"Beginning Job to CostCenter Synchronization Process", logContext: logContext);
			await ExecuteInsert<JobShippingAddressToAddress>();

			int insertCount = await ExecuteInsert<JobToCostCenter>();
			int updateCount = await ExecuteUpdate<JobToCostCenter>(config.SyncCostCenters.IsSystemOfRecord);

			TypesSynced.Add(typeof(CostCenter));
			log.Info($"Finished Job to CostCenter Process. {insertCount} records inserted, {updateCount} updated.", logContext: logContext);
		}

		public async Task SyncLocations()
		{
			var dependentTypes = new[] { typeof(CostCenter) };
			await SyncAllDependentTypes(dependentTypes);

			log.Info($"Beginning Job to Location Synchronization Process", logContext: logContext);
			// This job address insert also runs in SyncCostCenters, and both calls happen when
			// both types are synced.
			await ExecuteInsert<JobShippingAddressToAddress>();

			int insertCount = await ExecuteInsert<JobToLocation>();
			int updateCount = await ExecuteUpdate<JobToLocation>(config.SyncLocations.IsSystemOfRecord);

			TypesSynced.Add(typeof(Location));
			log.Info($"Finished Job to Location Synchronization Process. {insertCount} records inserted, {updateCount} updated.", logContext: logContext);
		}

		public async Task SyncCostCodes()
		{
			var dependentTypes = new[] { typeof(CostCenter) };
			await SyncAllDependentTypes(dependentTypes);

			log.Info($"Beginning JobPhase to CostCode Synchronization Process", logContext: logContext);
			int insertCount = await ExecuteInsert<JobPhaseToCostCode>();
			// The update takes its system-of-record setting from the SyncCostCenters section.
			int updateCount = await ExecuteUpdate<JobPhaseToCostCode>(config.SyncCostCenters.IsSystemOfRecord);

			TypesSynced.Add(typeof(CostCode));
			log.Info($"Finished JobPhase to CostCode Process. {insertCount} records inserted, {updateCount} updated.", logContext: logContext);
		}

		/// <summary>
		/// Unlike SyncCostCodes, this path does not sync cost centers first.
		/// </summary>
		public async Task SyncCostCodesFromPhaseMaster()
		{
			log.Info($"Beginning Phase Master to CostCode Synchronization Process", logContext: logContext);

			int insertCount = await ExecuteInsert<PhaseToCostCode>();
			int updateCount = await ExecuteUpdate<PhaseToCostCode>(config.SyncCostCenters.IsSystemOfRecord);

			TypesSynced.Add(typeof(CostCode));
			log.Info($"Finished Phase Master to CostCode Process. {insertCount} records inserted, {updateCount} updated.", logContext: logContext);
		}

		public async Task SyncManufacturers()
		{
			log.Info($"Beginning Equipment to Manufacturer Synchronization Process", logContext: logContext);
			// Manufacturers are only inserted, with no update step, and Model below is treated the
			// same way.
			int insertCount = await ExecuteInsert<EquipmentToManufacturer>();

			TypesSynced.Add(typeof(Manufacturer));
			log.Info($"Finished Equipment to ManufacturerSynchronization Process. {insertCount} records inserted.", logContext: logContext);
		}

		public async Task SyncEquipmentCategories()
		{
			log.Info($"Beginning Equipment Category to Category Synchronization Process", logContext: logContext);
			int insertCount = await ExecuteInsert<EquipmentCategoryToCategory>();
			int updateCount = await ExecuteUpdate<EquipmentCategoryToCategory>(config.SyncCategories.IsSystemOfRecord);

			TypesSynced.Add(typeof(Category));

			log.Info($"Finished Equipment Category to Category Synchronization Process. {insertCount} records inserted, {updateCount} updated.", logContext: logContext);
		}

		public async Task SyncModels()
		{
			var dependentTypes = new[] { typeof(Manufacturer), typeof(Category) };
			await SyncAllDependentTypes(dependentTypes);

			log.Info($"Beginning Equipment to Model Synchronization Process", logContext: logContext);
			int insertCount = await ExecuteInsert<EquipmentToModel>();

			TypesSynced.Add(typeof(Model));

			log.Info($"Finished Equipment to Model Synchronization Process. {insertCount} records inserted.", logContext: logContext);
		}

		public async Task SyncItems()
		{
			// Traced from an empty TypesSynced: CostCenter syncs Customer and Employee, then
			// Category runs, then Model syncs Manufacturer and skips Category because it is
			// already done. Employee is then skipped as well.
			var dependentTypes = new[] { typeof(CostCenter), typeof(Category), typeof(Model), typeof(Employee) };
			await SyncAllDependentTypes(dependentTypes);

			log.Info($"Beginning Equipment to Item Synchronization Process", logContext: logContext);
			int insertCount = await ExecuteInsert<EquipmentToItem>();
			int updateCount = await ExecuteUpdate<EquipmentToItem>(config.SyncItems.IsSystemOfRecord);

			TypesSynced.Add(typeof(Item));

			log.Info($"Finished Equipment to Item Synchronization Process. {insertCount} records inserted, {updateCount} updated.", logContext: logContext);
		}

		/// <summary>
		/// The check only prevents repeats between calls. Each dependent's own Sync method adds its
		/// type to TypesSynced once it finishes.
		/// </summary>
		private async Task SyncAllDependentTypes(Type[] dependentTypes)
		{
			foreach (var dependentType in dependentTypes)
			{
				if (!TypesSynced.Contains(dependentType))
				{
					await SynchronizeTypeToConformed(dependentType);
				}
			}
		}

		/// <summary>
		/// Insert generators are always built with isSystemOfRecord true.
		/// </summary>
		private async Task<int> ExecuteInsert<T>()
			where T : RelationshipContainer
		{
			Type generatorType = typeof(T);
			log.Debug($"Running insert for {generatorType.Name}", logContext: logContext);
			try
			{
				T generator = GetGenerator<T>(true);

				// Generators deriving from ViewpointTableRelationshipDefinitionBase run their own
				// insert through dynamic dispatch, after filters are applied. Any other generator
				// only returns SQL, which Execute runs.
				if (generatorType.Is(typeof(ViewpointTableRelationshipDefinitionBase<,>)))
				{
					dynamic dGen = generator;
					ApplyFilters(dGen);

					int inserted = await dGen.ExecuteSafeInsertAsync();
					log.Debug($"Finished insert for '{generatorType.Name}'. {inserted} records inserted.", logContext: logContext);
					return inserted;
				}
				else
				{
					var result = await Execute(generator.GenerateInsertSql());
					log.Debug($"Finished insert for '{generatorType.Name}'. {result} records inserted.", logContext: logContext);
					return result;
				}
			}
			catch (Exception ex)
			{
				log.Error($"Error running insert for {generatorType.Name}", ex, logContext);
				throw;
			}
		}

		/// <summary>
		/// A filter applies when SqlGeneratorType resolves through Type.GetType to the generator's
		/// exact runtime type. Each matching filter adds its own ParseWhere call, and a name that
		/// does not resolve matches nothing.
		/// </summary>
		private void ApplyFilters(dynamic dGen)
		{
			var generatorType = dGen.GetType();

			if (config.SynchronizerFilters != null)
			{
				foreach (var filter in config.SynchronizerFilters)
				{
					var filterType = Type.GetType(filter.SqlGeneratorType);
					if (generatorType == filterType)
					{
						dGen.ParseWhere(filter.Expression, filter.TablesToInclude.Select(Type.GetType).ToArray());
					}
				}
			}
		}

		private async Task<int> ExecuteUpdate<T>(bool isSystemOfRecord = false)
			where T : ISqlGenerator
		{
			Type generatorType = typeof(T);
			log.Debug($"Running update for {generatorType.Name}. IsSystemOfRecord set to '{isSystemOfRecord}'", logContext: logContext);
			try
			{
				ISqlGenerator generator = (ISqlGenerator) GetGenerator<T>(isSystemOfRecord);

				// The update path checks for ConformedTableRelationshipDefinition, a different
				// base than the one the insert path checks.
				if (generatorType.Is(typeof(ConformedTableRelationshipDefinition<,>)))
				{
					dynamic dGen = generator;
					ApplyFilters(dGen);

					// Filters are applied to this generator instance again, because GetGenerator
					// builds a fresh generator for each call.
					int updated = await dGen.ExecuteSafeUpdateAsync();
					log.Debug($"Finished update for '{generatorType.Name}'. {updated} records updated.", logContext: logContext);
					return updated;
				}
				else
				{
					var result = await Execute(generator.GenerateUpdateSql());
					log.Debug($"Finished update for '{generatorType.Name}'. {result} records Updated.", logContext: logContext);
					return result;
				}
			}
			catch (Exception ex)
			{
				log.Error($"Error running update for {generatorType.Name}", ex, logContext);
				throw;
			}
		}

		/// <summary>
		/// Tries four constructor shapes in order, and the first one the type declares wins.
		/// Activator throws MissingMethodException when no constructor matches the arguments, which
		/// moves on to the next shape. An exception thrown inside a matching constructor is not
		/// caught here. A new AccountDbContext is created for each call and given to whichever
		/// constructor succeeds.
		/// </summary>
		internal object GetGenerator(Type generatorType, bool isSystemOfRecord = false)
		{
			var conformedDbContext = GetConformedContext();
			try
			{
				return Activator.CreateInstance(generatorType, ServiceId, OrganizationId, conformedDbContext);
			}
			catch (MissingMethodException) { }
			try
			{
				return Activator.CreateInstance(generatorType, ServiceId, OrganizationId, isSystemOfRecord,
					conformedDbContext);
			}
			catch (MissingMethodException) { }
			try
			{
				// The group configuration shape is tried before the UploadConfig shape, so a type
				// declaring both gets the group configuration.
				return Activator.CreateInstance(generatorType, DefaultCompanyGroupConfiguration, config.NumberSeparator, ServiceId,
					OrganizationId, isSystemOfRecord, conformedDbContext);
			}
			catch (MissingMethodException) { }
			try
			{
				return Activator.CreateInstance(generatorType, UploadConfig, config.NumberSeparator, ServiceId,
					OrganizationId, isSystemOfRecord, conformedDbContext);
			}
			catch (MissingMethodException) { }

			// Reached only when none of the four argument lists fits a constructor of the type.
			throw new InvalidOperationException($"Can't find a decent constructor to use for type {generatorType}");
		}

		internal T GetGenerator<T>(bool isSystemOfRecord = false)
		{
			return (T)GetGenerator(typeof (T), isSystemOfRecord);
		}

		/// <summary>
		/// Opens a new ViewpointContext for each statement and returns the row count reported by
		/// ExecuteSqlCommandAsync, which becomes the insert or update count that is logged.
		/// </summary>
		private async Task<int> Execute(string sql)
		{
			ViewpointContext sdb = new ViewpointContext { Database = { CommandTimeout = minutesToTimeout } };
			return await sdb.Database.ExecuteSqlCommandAsync(sql);
		}

		private AccountDbContext GetConformedContext()
		{
			return new AccountDbContext();
		}
	}
}
