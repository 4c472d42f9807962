/*
 * Copies conformed categories of type Material into service-database material categories, mapping
 * description and number to description and material number. Both constructors apply the same type
 * filter and set the Group of each row to the configured material group, so
 * DefineObjectRelationship only adds the copied columns.
 */
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.SqlGenerator;
using PriviNia.Partners.Selrotix.Models;
using SqlGenerator;
using SqlGenerator.FieldRelationships;

namespace PriviNia.Partners.Selrotix.SqlGenerators.Service
{
	public class CategoryToMaterialCategorySdb : ViewpointConformedToSdbRelationship
		<Category, MaterialCategory>
	{
		public CategoryToMaterialCategorySdb(
			int serviceId,
			int organizationId,
			CompanyGroupConfiguration companyGroupConfiguration,
			SyncOptions syncOptions,
			PriviNia.Core.AccountDbContext conformedContext = null)
			: base(serviceId, organizationId, syncOptions, conformedContext)
		{
			// Only categories of type "Material" are copied.
			this.SourceWhere(s => s.CategoryType == "Material");

			this.DestinationField(m => m.Group)
				.TransformsDirectlyTo(companyGroupConfiguration.MaterialGroup);
		}

		public CategoryToMaterialCategorySdb(
			CompanyGroupConfiguration companyGroupConfiguration,
			ISqlGeneratorExecutionContext executionContext,
			ITableProvider tableProvider,
			PriviNia.Core.AccountDbContext conformedContext,
			ViewpointContext sdbContext)
			: base(executionContext, tableProvider, conformedContext, sdbContext)
		{
			// Same filter and Group constant as the first constructor; a change to either
			// constructor must be mirrored in the other.
			this.SourceWhere(s => s.CategoryType == "Material");

			this.DestinationField(m => m.Group)
				.TransformsDirectlyTo(companyGroupConfiguration.MaterialGroup);
		}

		public override void DefineObjectRelationship()
		{
			// Description and number are flagged for change comparison, while Group is a
			// configured constant.
			this.DestinationField(m => m.Description)
				.From(SourceTable, model => model.Description)
				.IsUsedInChangeCompare();

			this.DestinationField(m => m.MaterialNumber)
				.From(SourceTable, model => model.Number)
				.IsUsedInChangeCompare();
		}

	}
}
