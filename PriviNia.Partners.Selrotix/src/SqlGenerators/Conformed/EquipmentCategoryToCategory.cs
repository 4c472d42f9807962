/*
 * Turns source equipment categories into conformed Category rows of type Tool. Each row is keyed
 * on the category code plus that type, the description is copied across, and InActive gets a fixed
 * value on insert.
 */
using PriviNia.Core.ConfigModels.Synchronizer;
using SqlGenerator;
using SqlGenerator.FieldRelationships.Joins;

namespace PriviNia.Partners.Selrotix.SqlGenerators.Conformed
{
    public class EquipmentCategoryToCategory : ViewpointTableRelationshipDefinitionBase<Models.EquipmentCategory, PriviNia.Core.ConformedDbModels.Category>
    {
        public EquipmentCategoryToCategory(int serviceId, int organizationId, SyncOptions syncOptions, PriviNia.Core.AccountDbContext conformedContext = null) 
            : base(serviceId, organizationId, syncOptions, conformedContext)
        {
        }

        public EquipmentCategoryToCategory(PriviNia.Core.SqlGenerator.ISqlGeneratorExecutionContext executionContext, 
            ITableProvider tableProvider, PriviNia.Core.AccountDbContext conformedContext, ViewpointContext sdbContext) 
            : base(executionContext, tableProvider, conformedContext, sdbContext)
        {
        }

        public override void DefineObjectRelationship()
        {
            base.SourceField(s => s.EquipCatCode).TrimsTo(t => t.Number).IsPartOfBusinessKey();
            // Without this filter a null code would enter the business key, so only rows that have
            // a code are mapped.
            base.SourceWhere(s => s.EquipCatCode != null);

            // CategoryType is the constant Tool and joins the code in the business key, which
            // keeps these rows apart from categories of other types that hold the same Number.
            base.DestinationField(t => t.CategoryType).TransformsDirectlyTo("Tool").IsPartOfBusinessKey().IsPartOfBusinessKey();
            base.SourceField(s => s.Description).IsEqualTo(t => t.Description).IsUsedInChangeCompare();

        }

        public override void DefineObjectRelationshipForInsertsOnly()
        {
            base.DestinationField(t => t.InActive, false).TransformsDirectlyTo(false);
            base.DefineObjectRelationshipForInsertsOnly();

        }
    }
}
