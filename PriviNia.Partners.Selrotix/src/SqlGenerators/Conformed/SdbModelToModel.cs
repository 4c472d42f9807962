/*
 * Maps rows of the source model view to conformed Model rows. The manufacturer is resolved by
 * left-joining source manufacturers on name and organization and then through their conformed
 * table. The category is resolved the same way by key id. The business key combines manufacturer
 * Id, category Id, year, description, name and the constant equipment model type. Empty text
 * fields are turned into null so that, with nulls counted as equal, blank and missing values key
 * alike.
 */
using System.Linq.Expressions;
using PriviNia.Core;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Partners.Selrotix.Models;
using PriviNia.Core.SqlGenerator;
using SqlGenerator;
using static SqlGenerator.CaseSensitivitySetting;
using static SqlGenerator.EqualitySetting;

namespace PriviNia.Partners.Selrotix.SqlGenerators.Conformed
{
    public class SdbModelToModel : ViewpointTableRelationshipDefinitionBase<SdbModelView, Model>
    {
        public SdbModelToModel(int serviceId, int organizationId, SyncOptions syncOptions, AccountDbContext conformedContext = null)
            :base(serviceId, organizationId, syncOptions, conformedContext)
        {
        }
        public SdbModelToModel(ISqlGeneratorExecutionContext executionContext, ITableProvider tableProvider, AccountDbContext conformedContext, ViewpointContext sdbContext) : base(executionContext, tableProvider, conformedContext, sdbContext)
        {
        }

        public override void DefineObjectRelationship()
        {
            // The join compares the manufacturer name with EquipmentMake as stored; an unmatched
            // make leaves the manufacturer side of the left join empty without dropping the model.
            var sdbManufacturerTable = LeftJoin<SdbManufacturer>()
                .On<SdbModelView>(this.SourceTable, (manufacturer, model) => manufacturer.Name == model.EquipmentMake && manufacturer.OrganizationId == model.OrganizationId);

            var conformedManufacturerTable = this.ConformedTableFor<Manufacturer>(sdbManufacturerTable);

            this.SourceField(conformedManufacturerTable, manufacturer => manufacturer.Id)
                .IsEqualTo(d => d.Manufacturer_Id).IsPartOfBusinessKey(NullValuesAreConsideredEqual, IsCaseSensitive).IsUsedInChangeCompare();

            var equipmentCategoryTable = LeftJoin<EquipmentCategory>()
                .On<SdbModelView>(this.SourceTable, (category, model) => category.KeyId == model.CategoryKeyId && category.OrganizationId == model.OrganizationId);

            var conformedEquipmentCategoryTable = ConformedTableFor<Category>(equipmentCategoryTable);

            // Category_Id takes part in the key but is not marked for change comparison.
            this.SourceField(conformedEquipmentCategoryTable, category => category.Id)
                .IsEqualTo(d => d.Category_Id).IsPartOfBusinessKey(NullValuesAreConsideredEqual, IsCaseSensitive);

            // Turning "" into null makes a blank year and a null year key the same, because nulls
            // are considered equal.
            this.SourceField(model => string.IsNullOrEmpty(model.Year) ? null : model.Year)
                .IsEqualTo(d => d.Year).IsPartOfBusinessKey(NullValuesAreConsideredEqual, IsCaseSensitive).IsUsedInChangeCompare();
            this.SourceField(s => string.IsNullOrEmpty(s.EquipmentDescription) ? null : s.EquipmentDescription)
                .IsEqualTo(d => d.Description)
                .IsPartOfBusinessKey(NullValuesAreConsideredEqual, IsCaseSensitive)
                .IsUsedInChangeCompare();
            this.SourceField(s => string.IsNullOrEmpty(s.EquipmentModel) ? null : s.EquipmentModel).IsEqualTo(d => d.Name).IsPartOfBusinessKey(NullValuesAreConsideredEqual, IsCaseSensitive).IsUsedInChangeCompare();
            // The constant ModelType.Equipment is part of the key, so these rows match only
            // conformed models of that type.
            this.DestinationField(d => d.ModelType).TransformsDirectlyTo(ModelType.Equipment).IsPartOfBusinessKey().IsUsedInChangeCompare();
            // Replacement cost is compared for changes but is not part of the key.
            this.SourceField(s => s.ReplacementCost).IsEqualTo(d => d.ReplacementCost).IsUsedInChangeCompare();
        }
    }
}
