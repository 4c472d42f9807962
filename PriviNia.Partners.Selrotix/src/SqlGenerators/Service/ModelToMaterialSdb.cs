/*
 * Declares how conformed models map to Material rows, and only models whose ModelType is Material
 * are included. The Group mapping is declared in the constructors from the configuration's
 * MaterialGroup, not in either Define method. Description, number and category are mapped in
 * DefineObjectRelationship, while unit of measure and cost are fixed values for inserts only.
 */
using PriviNia.Core;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.SqlGenerator;
using PriviNia.Partners.Selrotix.Models;
using SqlGenerator;

namespace PriviNia.Partners.Selrotix.SqlGenerators.Service
{
    public class ModelToMaterialSdb : ViewpointConformedToSdbRelationship<Model, Material>
    {
        public ModelToMaterialSdb(int serviceId, int organizationId, CompanyGroupConfiguration companyGroupConfig, SyncOptions syncOptions, AccountDbContext conformedContext = null) : base(serviceId, organizationId, syncOptions, conformedContext)
        {
            // The Group mapping is registered when the object is built, so companyGroupConfig must
            // be non-null here.
            DestinationField(m => m.Group)
                .TransformsDirectlyTo(companyGroupConfig.MaterialGroup);
        }
        public ModelToMaterialSdb(CompanyGroupConfiguration companyConfiguration, ISqlGeneratorExecutionContext executionContext, ITableProvider tableProvider, AccountDbContext conformedContext, ViewpointContext sdbContext) : base(executionContext, tableProvider, conformedContext, sdbContext)
        {
            DestinationField(m => m.Group)
                .TransformsDirectlyTo(companyConfiguration.MaterialGroup);
        }

        public override void DefineObjectRelationship()
        {
            DestinationField(m => m.Description).From(SourceTable, model => model.Description).IsUsedInChangeCompare();
            DestinationField(m => m.MaterialNumber).From(SourceTable, model => model.Number).IsUsedInChangeCompare();

            // This join matches on Category_Id alone, with no Organization_Id condition, unlike
            // the joins in the other mappings.
            var categoryJoin = LeftJoin<Category>().On<Model>(SourceTable,
                (category, model) => category.Id == model.Category_Id);

            var materialCategory = SdbTableFor<MaterialCategory>(categoryJoin);

            // MaterialCategoryId takes the category's ServiceDbId. Because of the left join, a
            // model with no category is still kept.
            DestinationField(d => d.MaterialCategoryId).From(materialCategory, category => category.ServiceDbId)
                .IsUsedInChangeCompare();

            // Only models of type Material are synced.
            SourceWhere(s => s.ModelType == ModelType.Material);
        }

        public override void DefineObjectRelationshipForInsertsOnly()
        {
            // The base insert mappings are kept, and then unit of measure "EA" and a cost of 0 are
            // added; both are declared only for inserts.
            base.DefineObjectRelationshipForInsertsOnly();
            DestinationField(m => m.UnitOfMeasure).TransformsDirectlyTo("EA");
            DestinationField(m => m.Cost).TransformsDirectlyTo(0);
        }
    }
}
