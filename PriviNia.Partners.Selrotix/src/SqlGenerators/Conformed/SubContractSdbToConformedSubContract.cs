/*
 * Maps source subcontracts onto conformed subcontracts. Vendor and project keys are resolved
 * through joins on OrganizationId and ServiceDbId, descriptive, date, retainage and scope fields
 * are copied, and a text status is derived. The subcontract number is supplied only on insert and
 * the Deleted flag only on update, in addition to the fields set in DefineObjectRelationship.
 */
using PriviNia.Core;
using PriviNia.Core.ConfigModels;
using PriviNia.Core.SqlGenerator;
using PriviNia.Partners.Selrotix.ConfigModels;
using SqlGenerator;
using SqlGenerator.FieldRelationships.Joins;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Partners.Selrotix.Models;

namespace PriviNia.Partners.Selrotix.SqlGenerators.Conformed
{
	public class SubContractSdbToConformedSubContract :
		ViewpointTableRelationshipDefinitionBase<PriviNia.Partners.Selrotix.Models.Subcontract, PriviNia.Core.ConformedDbModels.Subcontract>
	{
		 /// <summary>
		 /// Holds the subcontract-specific sync options from whichever constructor ran.
		 /// </summary>
		 private SubcontractSyncOptions _options;


		public SubContractSdbToConformedSubContract(int serviceId, int organizationId, SubcontractSyncOptions syncOptions,
			AccountDbContext conformedContext = null) : base(serviceId, organizationId, syncOptions, conformedContext)
		{
			_options = syncOptions;
		}

		public SubContractSdbToConformedSubContract(ISqlGeneratorExecutionContext executionContext,
			ITableProvider tableProvider,
			AccountDbContext conformedContext,
			ViewpointContext sdbContext) : base(executionContext, tableProvider, conformedContext, sdbContext)
		{
			// The execution context's SyncOptions is cast to SubcontractSyncOptions, so a context
			// carrying any other options type throws InvalidCastException here.
			_options = (SubcontractSyncOptions)executionContext.SyncOptions;
		}


		public override void DefineObjectRelationshipForInsertsOnly()
		{
			// Runs the base insert mappings first, then adds Number, which is not flagged for
			// change comparison.
			base.DefineObjectRelationshipForInsertsOnly();
			SourceField(a => a.SubcontractNumber)
				.IsEqualTo(b => b.Number);
		}
		public override void DefineObjectRelationshipsForUpdatesOnly()
		{
			SourceField(a => a.Deleted)
				.IsEqualTo(b => b.Deleted)
				.IsUsedInChangeCompare();
		}

		public override void DefineObjectRelationship()
		{
			// This is a left join, unlike the project join, so a subcontract whose VendorSdbId
			// matches no source vendor is still kept, with no vendor row to supply Vendor_Id.
			ITable<PriviNia.Core.ConformedDbModels.Vendor> conformedVendor = ConformedTableFor<PriviNia.Core.ConformedDbModels.Vendor>(
				LeftJoin<PriviNia.Partners.Selrotix.Models.Vendor>()
					.On<PriviNia.Partners.Selrotix.Models.Subcontract>(
						this.SourceTable, (v, s) => v.OrganizationId == s.OrganizationId && v.ServiceDbId == s.VendorSdbId));

			ITable<PriviNia.Core.ConformedDbModels.Project> conformedProject = ConformedTableFor<PriviNia.Core.ConformedDbModels.Project>
				(
					InnerJoin<PriviNia.Partners.Selrotix.Models.Job>()
						.On<PriviNia.Partners.Selrotix.Models.Subcontract>(
							this.SourceTable, (j, s) => j.OrganizationId == s.OrganizationId && j.ServiceDbId == s.JobSdbId), JoinType.Inner);

			SourceField(conformedVendor, c => c.Id)
				.IsEqualTo(b => b.Vendor_Id).IsUsedInChangeCompare();

			// Project_Id is written but not flagged for change comparison, so a project change
			// alone is not among the compared fields.
			SourceField(conformedProject, c => c.Id)
				.IsEqualTo(b => b.Project_Id);

			SourceField(a => a.Description)
				.IsEqualTo(b => b.Description).IsUsedInChangeCompare();
			SourceField(a => a.StartDate)
				.IsEqualTo(b => b.StartDate).IsUsedInChangeCompare();
			SourceField(a => a.Notes)
				.IsEqualTo(b => b.Notes).IsUsedInChangeCompare();
			SourceField(a => a.MaxRetainagePercent)
				.IsEqualTo(b => b.RetainagePercent).IsUsedInChangeCompare();
			SourceField(a => a.MaxRetainageAmount)
				.IsEqualTo(b => b.RetainageAmount).IsUsedInChangeCompare();


			SourceField(s => s.Inclusions)
				.IsEqualTo(s => s.Inclusions).IsUsedInChangeCompare();
			SourceField(s => s.Exclusions)
				.IsEqualTo(s => s.Exclusions).IsUsedInChangeCompare();

			// Status is derived rather than copied: a source status of Pending gives "Pending",
			// and any other status value gives "Approved".
			DestinationField(b => b.Status, false)
				.Case()
					.When<PriviNia.Partners.Selrotix.Models.Subcontract>(this.SourceTable, sc => sc.Status == Models.SubcontractStatus.Pending)
					.Then("Pending")
				.Else("Approved").IsUsedInChangeCompare()
				;
		}
	}
}
