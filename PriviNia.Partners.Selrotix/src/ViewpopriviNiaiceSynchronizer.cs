/*
 * Runs one Selrotix service sync job by calling a fixed sequence of SQL generators. Each generator
 * pushes one kind of data, such as customers, employees, projects, invoices, documents,
 * attachments or insurance records, into the Viewpoint-side database. RunAsync first checks the
 * system config and loads the company group for the default company. It then runs each generator
 * whose options have Sync set, and some also need IntConfig to allow that datatype for the
 * service's system. Every generator shares one AccountDbContext and is awaited in turn through the
 * base ExecuteAsync, so an exception stops all later steps.
 */
using PriviNia.Core;
using PriviNia.Core.ApiClient;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.SqlGenerator;
using PriviNia.Partners.Selrotix.ConfigModels;
using PriviNia.Partners.Selrotix.ConfigModels.ServiceSync;
using PriviNia.Partners.Selrotix.Models;
using PriviNia.Partners.Selrotix.SqlGenerators.Service;
using PriviNia.Partners.Selrotix.SqlGenerators.Service.AttachmentSyncs;
using PriviNia.Partners.Selrotix.SqlGenerators.Service.Insurance;
using PriviNia.Processors;
using System;
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace PriviNia.Partners.Selrotix
{
	/// <summary>
	/// Registers the class with the service runner under this display name, with the same config
	/// types that the generic base class uses.
	/// </summary>
	[ServiceRunner("Selrotix Service Synchronizer", typeof(ViewpopriviNiaiceSynchronizerConfig), typeof(ConnectionAndStandardConfigs))]
	public class ViewpopriviNiaiceSynchronizer : SynchronizerWithServiceConfig<ViewpopriviNiaiceSynchronizerConfig, ConnectionAndStandardConfigs>
	{
		public ViewpointUploadConfig UploadConfig { get; set; }

		/// <summary>
		/// Set by both constructors and used only when synced attachments are moved for download.
		/// </summary>
		IPriviNiaApiCommunicator ApiCommunicator { get; }
		/// <summary>
		/// Created per instance and unusable for ServiceSyncAllowed checks until RunAsync has
		/// awaited Init for the organization.
		/// </summary>
		IntegrationConfigHack IntConfig { get; } = new IntegrationConfigHack();
		/// <summary>
		/// Import constructor: the runner supplies the configs and job id by contract name, and the
		/// API communicator is kept for the attachment move.
		/// </summary>
		[ImportingConstructor]
		public ViewpopriviNiaiceSynchronizer(
			[Import("serviceConfiguration")]
			ServiceConfigurationBase serviceConfiguration,
			[Import("systemConfiguration")]
			SystemConfiguration systemConfiguration,
			[Import("jobId")]
			Guid jobId,
			[Import("apiCommunicator")] IPriviNiaApiCommunicator apiCommunicator)
			: base(serviceConfiguration, systemConfiguration, jobId)
		{
			ApiCommunicator = apiCommunicator;
		}

		/// <summary>
		/// Builds the synchronizer from a job context and cancellation token instead of separate
		/// configs.
		/// </summary>
		public ViewpopriviNiaiceSynchronizer(IServiceJobContext jobContext, CancellationToken cancellationToken, IPriviNiaApiCommunicator apiCommunicator) : base(jobContext, cancellationToken)
		{
			ApiCommunicator = apiCommunicator;
		}

		/// <summary>
		/// Order matters here: headers run before their lines or items, and drawing revisions run
		/// before drawing logs are created from them.
		/// </summary>
		public override async Task RunAsync()
		{
			var viewpointContext = new ViewpointContext();
			//This is the API DB Context - This is important to instantiate here to stay in the same unit of work for all of the methods (so it doesn't get committed mid-method)
			var dbContext = new AccountDbContext();

			// Checked before use, because the default company and the per-datatype checks below
			// both depend on it.
			if (SystemConfig == null)
				throw new InvalidOperationException("Can't proceed System Config was not present.");

			// The cast to int? makes an empty list give null instead of 0, and a null list
			// short-circuits to null. For example, [12, 40] gives 12.
			int? defaultCompany = SystemConfig.GroupConfigs.DefaultCompany?.Select(c => (int?)c).FirstOrDefault();
			// Missing default company stops the run before any data is synced.
			if (defaultCompany == null)
				throw new MissingFieldException("The system configuration does not have a company ID specified.");

			//Get the company group variables
			var companyGroup = await viewpointContext.CompanyGroupConfigurations
				.SingleOrDefaultAsync(c => c.OrganizationId == OrganizationId && c.CompanyId == defaultCompany);

			// SingleOrDefaultAsync also throws if more than one group row matches this
			// organization and company, so exactly one row is required.
			if (companyGroup == null)
				throw new InvalidOperationException($@"Can't proceed without a group configuration for the default company {defaultCompany}. Please ensure that the System Config is present and the Viewpoint uploader has run successfully returning the company setup from the Viewpoint instance.");


			// Must complete before the first ServiceSyncAllowed call below.
			await IntConfig.Init(OrganizationId);

			// A null options object counts as not enabled, both here and in every later check.
			if (Config.CustomerToCustomerSyncOptions?.Sync ?? false)
			{

				var sql = new ConformedCustomerToSdb(ServiceId, OrganizationId, Config.CustomerToCustomerSyncOptions, companyGroup.CustomerGroup, dbContext);
				await ExecuteAsync(sql);
			}

			// Read once and reused for every datatype permission check below.
			var systemId = ServiceContext.GetService().SystemId;
			if ((Config.EmployeeToEmployeeSyncOptions?.Sync ?? false) && IntConfig.ServiceSyncAllowed(IntegrationConfigHack.Datatype.Employees, systemId))
			{
				var sql = new ConformedEmployeeToSdbEmployee(ServiceId, OrganizationId, Config.EmployeeToEmployeeSyncOptions, companyGroup.CompanyId, dbContext);
				await ExecuteAsync(sql);
			}

			if (Config.EmployeeToPrEmployeeSyncOptions?.Sync ?? false)
			{
				var sql = new EmployeeToPrEmployee(ServiceId, OrganizationId, Config.EmployeeToPrEmployeeSyncOptions, companyGroup.CompanyId, dbContext);
				await ExecuteAsync(sql);
			}

			if (Config.MaterialCategorySyncOptions?.Sync ?? false)
			{
				var sql = new CategoryToMaterialCategorySdb(ServiceId, OrganizationId, companyGroup, Config.MaterialCategorySyncOptions, dbContext);
				await ExecuteAsync(sql);
			}

			if (Config.MaterialSyncOptions?.Sync ?? false)
			{
				var sql = new ModelToMaterialSdb(ServiceId, OrganizationId, companyGroup, Config.MaterialSyncOptions, dbContext);
				await ExecuteAsync(sql);
			}

			if ((Config.VendorToVendorSyncOptions?.Sync ?? false) && IntConfig.ServiceSyncAllowed(IntegrationConfigHack.Datatype.Vendors, systemId))
			{
				var sql = new ConformedVendorToSdb(ServiceId, OrganizationId, companyGroup, Config.VendorToVendorSyncOptions, dbContext);
				await ExecuteAsync(sql);
			}

			var projectSyncOptions = Config.ProjectToJobSyncOptions;
			if ((projectSyncOptions?.Sync ?? false) && IntConfig.ServiceSyncAllowed(IntegrationConfigHack.Datatype.Projects, systemId))
			{
				// The master contract pass gets its own options object with only Sync, the
				// relationship script and the runner option copied, so other project settings keep
				// their defaults.
				var sqlMain = new ProjectToMasterContract(ServiceId, OrganizationId, companyGroup, new ProjectToJobSyncOptions
				{
					Sync = true,
					CSharpScript = projectSyncOptions.ProjectToMasterContractRelationshipScript,
					SyncRunnerOption = projectSyncOptions.SyncRunnerOption
				},
					dbContext);
				await ExecuteAsync(sqlMain);

				// Runs after the master contract pass, using the full project options.
				var sql = new ProjectToJob(ServiceId, OrganizationId, companyGroup, projectSyncOptions, dbContext);
				await ExecuteAsync(sql);
			}

			if ((Config.CostCodeToJobPhaseSyncOptions?.Sync ?? false) && IntConfig.ServiceSyncAllowed(IntegrationConfigHack.Datatype.ProjectCostCodes, systemId))
			{
				// Unlike most generators, this one is given the phase group and company id
				// directly and no shared dbContext.
				var sql = new CostCodeToSdbJobPhase(companyGroup.PhaseGroup, companyGroup.CompanyId, ServiceId, OrganizationId, Config.CostCodeToJobPhaseSyncOptions);
				await ExecuteAsync(sql);
			}

			// Grouped as (estimates enabled and budget lines allowed) or (cost types enabled and
			// cost codes allowed), so either pair alone triggers the budget sync.
			if ((Config.OriginalEstimatesSyncOptions?.Sync ?? false) && IntConfig.ServiceSyncAllowed(IntegrationConfigHack.Datatype.ProjectBudgetLines, systemId)
				|| ((Config.CostCodeCostTypeToJobPhaseCostTypes?.Sync ?? false) && IntConfig.ServiceSyncAllowed(IntegrationConfigHack.Datatype.ProjectCostCodes, systemId)))
			{
				var sql = new BudgetItemsToOriginalEstimates(companyGroup.CompanyId, ServiceId, OrganizationId, Config.VendorToVendorSyncOptions, dbContext);
				await ExecuteAsync(sql);
			}

			//Equipment usage has a blank SyncRunnerOption in the service runner. (Events handle it, batches do not)
			if (Config.EquipmentUsageSyncOptions?.Sync ?? false)
			{
				// Changes the shared config object itself, so the runner option stays ManualEvents
				// for the rest of this instance's life.
				Config.EquipmentUsageSyncOptions.SyncRunnerOption = SyncRunnerOptions.ManualEvents;
				var sql = new VirtualApToEquipmentUsageSdb(ServiceId, OrganizationId, Config.EquipmentUsageSyncOptions, dbContext);
				await ExecuteAsync(sql);
			}

			if (Config.TimeEntrySyncOptions?.Sync ?? false)
			{
				var timeEntrySyncOptions = Config.TimeEntrySyncOptions;
				// The runner option is forced to ManualEvents before the generator is built,
				// whatever the config held.
				timeEntrySyncOptions.SyncRunnerOption = SyncRunnerOptions.ManualEvents;
				var sql = new ConformedTimeEntryToVpTimeEntry(ServiceId, OrganizationId, timeEntrySyncOptions, dbContext);
				await ExecuteAsync(sql);
			}
			if (Config.MaterialUsageSyncOptions?.Sync ?? false)
			{
				var syncOptions = Config.MaterialUsageSyncOptions;
				syncOptions.SyncRunnerOption = SyncRunnerOptions.ManualEvents;
				var sql = new VirtualApToMaterialUsageSdb(ServiceId, OrganizationId, syncOptions, dbContext);
				await ExecuteAsync(sql);
			}
			if (Config.ApInvoiceSyncOptions?.Sync ?? false)
			{
				var syncOptions = Config.ApInvoiceSyncOptions;
				syncOptions.SyncRunnerOption = SyncRunnerOptions.ManualEvents;
				// Invoice headers are synced and awaited before invoice lines, and both use the
				// same options object.
				var sql = new ApToApInvoiceSdb(ServiceId, OrganizationId, companyGroup, syncOptions, dbContext);
				await ExecuteAsync(sql);
				syncOptions.SyncRunnerOption = SyncRunnerOptions.ManualEvents;
				var sqlLines = new ApLinesToApInvoiceLinesSdb(ServiceId, OrganizationId, companyGroup, syncOptions, dbContext);
				await ExecuteAsync(sqlLines);
			}

			if (Config.ArInvoiceSyncOptions?.Sync ?? false)
			{
				var syncOptions = Config.ArInvoiceSyncOptions;
				syncOptions.SyncRunnerOption = SyncRunnerOptions.ManualEvents;
				// Same header-then-lines pattern as AP invoices, with the runner option forced to
				// ManualEvents.
				var sql = new ArToArInvoiceSdb(ServiceId, OrganizationId, companyGroup, syncOptions, dbContext);
				await ExecuteAsync(sql);
				syncOptions.SyncRunnerOption = SyncRunnerOptions.ManualEvents;
				var sqlLines = new ArLinesToArInvoiceLinesSdb(ServiceId, OrganizationId, companyGroup, syncOptions, dbContext);
				await ExecuteAsync(sqlLines);
			}

			if ((Config.SubContractToSubContractSyncOptions?.Sync ?? false) && IntConfig.ServiceSyncAllowed(IntegrationConfigHack.Datatype.Subcontracts, systemId))
			{
				var sql = new SubcontractToSubcontract(ServiceId, OrganizationId, companyGroup, Config.SubContractToSubContractSyncOptions, dbContext);
				await ExecuteAsync(sql);
				// Items always run with a fresh Sync = true options object whenever the header
				// sync is enabled and allowed, so configured options never reach the item
				// generator.
				var sqlSubcontractItems = new SubContractItemToSubcontractItem(companyGroup, ServiceId, OrganizationId, new SyncOptions { Sync = true }, dbContext);
				await ExecuteAsync(sqlSubcontractItems);
			}

			if ((Config.PurchaseOrderToPurchaseOrderSyncOptions?.Sync ?? false) && IntConfig.ServiceSyncAllowed(IntegrationConfigHack.Datatype.PurchaseOrders, systemId))
			{
				var sql = new PurchaseOrderToPurchaseOrder(ServiceId, OrganizationId, companyGroup, Config.PurchaseOrderToPurchaseOrderSyncOptions, dbContext);
				await ExecuteAsync(sql);
				// Purchase order items follow the same rule as subcontract items: they run
				// unconditionally after the header, with default options.
				var sqlPOItems = new PurchaseOrderItemToPurchaseOrderItem(companyGroup, ServiceId, OrganizationId, new SyncOptions { Sync = true }, dbContext);
				await ExecuteAsync(sqlPOItems);
			}

			if ((Config.SubcontractChangeOrderOptions?.Sync ?? false) && IntConfig.ServiceSyncAllowed(IntegrationConfigHack.Datatype.SubcontractChangeOrders, systemId))
			{
				// Change order headers are awaited before their items, and both get the same
				// configured options.
				var sql = new SubcontractChangeOrderToSubcontractChangeOrderHeader(
					ServiceId, OrganizationId, Config.SubcontractChangeOrderOptions, dbContext);
				await ExecuteAsync(sql);
				var sqlItems = new SubChangeOrderItemToSubChangeOrder(ServiceId, OrganizationId,
					Config.SubcontractChangeOrderOptions, dbContext);
				await ExecuteAsync(sqlItems);
			}

			if ((Config.PurchaseOrderChangeOrderOptions?.Sync ?? false) && IntConfig.ServiceSyncAllowed(IntegrationConfigHack.Datatype.PurchaseOrderChangeOrders, systemId))
			{
				// Same header-then-items order as subcontract change orders.
				var sql = new PurchaseOrderChangeOrderToPurchaseOrderChangeOrderHeader(
					ServiceId, OrganizationId, Config.PurchaseOrderToPurchaseOrderSyncOptions, dbContext);
				await ExecuteAsync(sql);
				var sqlItems = new PurchaseOrderChangeOrderItemToPurchaseOrderChangeOrder(ServiceId, OrganizationId,
					Config.PurchaseOrderToPurchaseOrderSyncOptions, dbContext);
				await ExecuteAsync(sqlItems);
			}

			if (Config.ProjectIssueSyncOptions?.Sync ?? false)
			{
				var sql = new ConformedIssueToViewpointProjectIssue(ServiceId, OrganizationId, companyGroup, Config.ProjectIssueSyncOptions, dbContext);
				await ExecuteAsync(sql);
			}

			if (Config.RfiSyncOptions?.Sync ?? false)
			{
				var sql = new RfiToRfi(ServiceId, OrganizationId, companyGroup, Config.RfiSyncOptions, dbContext);
				await ExecuteAsync(sql);
			}

			if (Config.SheetSyncOptions?.Sync ?? false)
			{
				var sql = new ConformedSheetsToViewpointDrawingLogRevisions(ServiceId, OrganizationId, companyGroup, Config.SheetSyncOptions, dbContext);
				await ExecuteAsync(sql);

				// Works through viewpointContext rather than the shared dbContext, and must follow
				// the revision sync above.
				var createSql = new CreateViewpointDrawingLogsFromDrawingRevisions(OrganizationId, Config.SheetSyncOptions, viewpointContext);
				//We are calling the db context AFTER it is filled with a the ExecuteAsync call above, because of the stored procedure drawing log revisions
				//will be CREATED and then we need them to create their parent type, the drawing log.
				await createSql.CreatePmDrawingLogsFromRevisionsAsync();
			}

			if (Config.AttachmentOptions?.SyncIssueAttachments ?? false)
			{
				// Each attachment kind has its own flag, and its generator always gets a fresh
				// Sync = true options object.
				var sql = new IssueAttachmentToHqAttachmentSdb(ServiceId, OrganizationId, companyGroup, new SyncOptions { Sync = true }, dbContext);
				await ExecuteAsync(sql);
			}

			if (Config.AttachmentOptions?.SyncSheetAttachments ?? false)
			{
				var sql = new SheetAttachmentToHqAttachmentSdb(ServiceId, OrganizationId, companyGroup, new SyncOptions { Sync = true }, dbContext);
				await ExecuteAsync(sql);
			}

			if (Config.AttachmentOptions?.SyncRfiAttachments ?? false)
			{
				var sql = new RfiAttachmentToHqAttachmentSdb(ServiceId, OrganizationId, companyGroup, new SyncOptions { Sync = true }, dbContext);
				await ExecuteAsync(sql);
			}

			// Runs once after all enabled attachment syncs, if any of the three flags is set, so
			// the move sees every newly synced attachment.
			if ((Config.AttachmentOptions?.SyncIssueAttachments ?? false)
				|| (Config.AttachmentOptions?.SyncRfiAttachments ?? false)
				|| (Config.AttachmentOptions?.SyncSheetAttachments ?? false))
			{
				var moveSql = new AttachmentsWeb2ToUploadedFiles(ApiCommunicator, viewpointContext, Log, OrganizationId);
				await moveSql.MoveSyncedAttachmentsForDownload();
			}

			//INSURANCE 
			//Vendor Insurance Coverage Sets
			if (Config.InsuranceSyncOptions?.VendorInsuranceCoverageSetSyncOptions == true)
			{
				var vendorInsuranceCoverageSetOptions = Config.InsuranceSyncOptions;
				var sql = new ConformedVendorInsuranceCoverageSetsToSdb(ServiceId, OrganizationId, vendorInsuranceCoverageSetOptions, dbContext);
				await ExecuteAsync(sql);
			}

			//Insurance Coverages
			if (Config.InsuranceSyncOptions?.VendorInsuranceCoverageSyncOptions == true)
			{
				// Coverages run after coverage sets within the same awaited sequence.
				var sql = new ConformedVendorInsuranceCoveragesToSdb(ServiceId, OrganizationId, Config.InsuranceSyncOptions, dbContext);
				await ExecuteAsync(sql);
			}

			//COMPLIANCE SET
			if (Config.InsuranceSyncOptions?.VendorComplianceSetSyncOptions == true)
			{
				// Compliance sets are synced before individual compliance records below.
				var att = new ConformedVendorComplianceSetsToSdb(ServiceId, OrganizationId, Config.InsuranceSyncOptions, dbContext);
				await ExecuteAsync(att);
			}

			//COMPLIANCE
			if (Config.InsuranceSyncOptions?.ComplianceSyncOptions == true)
			{
				var cmd = new ConformedVendorCompliancesToSdb(ServiceId, OrganizationId, Config.InsuranceSyncOptions, dbContext);
				await ExecuteAsync(cmd);
			}

			//POLICIES 
			if (Config.InsuranceSyncOptions?.InsurancePolicySyncOptions == true)
			{
				// Policies are the last step, so any earlier exception means they are not synced
				// in this run.
				var dlr = new ConformedVendorInsurancePoliciesToSdb(ServiceId, OrganizationId, Config.InsuranceSyncOptions, dbContext);
				await ExecuteAsync(dlr);
			}
		}
	}
}
