/*
 * Maps source subcontract items onto conformed subcontract items. Three foreign keys are resolved
 * by joining the source item to the source subcontract, job phase and cost type rows on
 * OrganizationId plus ServiceDbId, then taking the Id of the conformed row reached through each
 * join. Descriptive and cost fields are copied directly, and the Deleted flag is applied only when
 * updating. Every mapped field takes part in change comparison.
 */
using PriviNia.Core;
using PriviNia.Core.ConfigModels;
using PriviNia.Core.SqlGenerator;
using PriviNia.Partners.Selrotix.ConfigModels;
using PriviNia.Partners.Selrotix.Models;
using SqlGenerator;
using SqlGenerator.FieldRelationships.Joins;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.ConfigModels.Synchronizer;

namespace PriviNia.Partners.Selrotix.SqlGenerators.Conformed
{
	public class SubContractItemSdbToConformedSubContractItem :
		ViewpointTableRelationshipDefinitionBase<PriviNia.Partners.Selrotix.Models.SubcontractItem, PriviNia.Core.ConformedDbModels.SubcontractItem>
	{
		public SubContractItemSdbToConformedSubContractItem(int serviceId, int organizationId, SyncOptions syncOptions,
			AccountDbContext conformedContext = null) : base(serviceId, organizationId, syncOptions, conformedContext)
		{
		}

		public SubContractItemSdbToConformedSubContractItem(ISqlGeneratorExecutionContext executionContext,
			ITableProvider tableProvider,
			AccountDbContext conformedContext,
			ViewpointContext sdbContext) : base(executionContext, tableProvider, conformedContext, sdbContext)
		{
		}


		/// <summary>
		/// Deleted is mapped only for updates, so the flag is compared and written on existing rows
		/// but is not supplied when an item is first inserted.
		/// </summary>
		public override void DefineObjectRelationshipsForUpdatesOnly()
		{
			SourceField(a => a.Deleted)
				.IsEqualTo(b => b.Deleted)
				.IsUsedInChangeCompare();
		}

		public override void DefineObjectRelationship()
		{
			SourceField(a => a.SubcontractItemNumber)
				.IsEqualTo(b => b.Number).IsUsedInChangeCompare();

			// Joins the source subcontract whose ServiceDbId equals the item's SubcontractSdbId in
			// the same organization; the conformed subcontract reached from it supplies
			// SubContract_Id.
			ITable<PriviNia.Core.ConformedDbModels.Subcontract> subContract = ConformedTableFor<PriviNia.Core.ConformedDbModels.Subcontract>(
				InnerJoin<PriviNia.Partners.Selrotix.Models.Subcontract>()
					.On<PriviNia.Partners.Selrotix.Models.SubcontractItem>(
						this.SourceTable, (sub,
							line) => sub.OrganizationId == line.OrganizationId && sub.ServiceDbId == line.SubcontractSdbId), JoinType.Inner);

			// The job phase stands in the cost code role: the item's JobPhaseSdbId picks the
			// source job phase, and its conformed cost code supplies CostCode_Id. As an inner
			// join, an item without a matching job phase yields no row.
			ITable<PriviNia.Core.ConformedDbModels.CostCode> costCode = ConformedTableFor<PriviNia.Core.ConformedDbModels.CostCode>(
				InnerJoin<Selrotix.Models.JobPhase>()
					.On<PriviNia.Partners.Selrotix.Models.SubcontractItem>(
						this.SourceTable, (p,
							s) => p.OrganizationId == s.OrganizationId && p.ServiceDbId == s.JobPhaseSdbId), JoinType.Inner);

			SourceField(costCode, c => c.Id)
				.IsEqualTo(b => b.CostCode_Id).IsUsedInChangeCompare();

			SourceField(subContract, c => c.Id)
				.IsEqualTo(b => b.SubContract_Id)
				.IsUsedInChangeCompare();

			SourceField(a => a.Description)
				.IsEqualTo(b => b.Description).IsUsedInChangeCompare();
			// Only the original figures are mapped: OriginalCost to Amount, OriginalUnitCost to
			// UnitCost and OriginalUnits to Quantity.
			SourceField(a => a.OriginalCost)
				.IsEqualTo(b => b.Amount).IsUsedInChangeCompare();
			SourceField(a => a.OriginalUnitCost)
				.IsEqualTo(b => b.UnitCost).IsUsedInChangeCompare();
			SourceField(a => a.OriginalUnits)
				.IsEqualTo(b => b.Quantity).IsUsedInChangeCompare();
			SourceField(a => a.UnitOfMeasureAbbrev)
				.IsEqualTo(b => b.UnitOfMeasure).IsUsedInChangeCompare();

			// Like the other joins this matches on ServiceDbId within the same OrganizationId.
			ITable<PriviNia.Core.ConformedDbModels.CostType> costType = ConformedTableFor<PriviNia.Core.ConformedDbModels.CostType>(
				InnerJoin<Selrotix.Models.CostType>()
					.On<PriviNia.Partners.Selrotix.Models.SubcontractItem>(
						this.SourceTable, (ct, line) => ct.OrganizationId == line.OrganizationId && ct.ServiceDbId == line.CostTypeSdbId), JoinType.Inner);

			SourceField(costType, a => a.Id)
				.IsEqualTo(b => b.CostType_Id)
				.IsUsedInChangeCompare();
		}
	}
}
