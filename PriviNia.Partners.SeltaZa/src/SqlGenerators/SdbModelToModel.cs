/*
 * Maps source equipment model rows onto conformed models. Each source model is left-joined to its
 * source manufacturer and category by name, company code and organization. Each joined row is then
 * resolved to its conformed counterpart, whose Id fills Manufacturer_Id or Category_Id. Those ids,
 * the year, the model text (written to both Description and Name) and a fixed Equipment ModelType
 * together form the business key.
 */
using System.Linq;
using SqlGenerator;
using PriviNia.Partners.SeltaZa.Models;

namespace PriviNia.Partners.SeltaZa.SqlGenerators
{
    public class SdbModelToModel :
        SeltaZaRelationshipBase<Model, PriviNia.Core.ConformedDbModels.Model>
    {
        public SdbModelToModel(
            int serviceId,
            int organizationId,
            PriviNia.Core.ConfigModels.Synchronizer.SyncOptions syncOptions,
            PriviNia.Core.AccountDbContext conformedContext = null) : base(serviceId, organizationId, syncOptions, conformedContext)
        {


        }


        public override void DefineObjectRelationship()
        {
            // A left join keeps models whose EquipmentMake matches no manufacturer. Their
            // conformed id is then null, and NullValuesAreConsideredEqual below lets that match a
            // conformed model with no Manufacturer_Id.
            ITable manufacturerTable =
                this.LeftJoin<Manufacturer>().On<Model>(
                    this.SourceTable,
                    (manufacturer, model) =>
                        manufacturer.Name == model.EquipmentMake &&
                        manufacturer.CompanyCode == model.CompanyCode &&
                        manufacturer.OrganizationId == model.OrganizationId);

            ITable<PriviNia.Core.ConformedDbModels.Manufacturer> conformedManufacturerTable =
                this.ConformedTableFor<PriviNia.Core.ConformedDbModels.Manufacturer>(manufacturerTable);

            this.SourceField(conformedManufacturerTable, (manufacturer) => manufacturer.Id)
                .IsEqualTo(d => d.Manufacturer_Id)
                .IsPartOfBusinessKey(EqualitySetting.NullValuesAreConsideredEqual);

            ITable categoryTable =
                this.LeftJoin<Category>().On<Model>(
                    this.SourceTable,
                    (category, model) =>
                        category.Name == model.EquipmentType &&
                        category.CompanyCode == model.CompanyCode &&
                        category.OrganizationId == model.OrganizationId);

            ITable<PriviNia.Core.ConformedDbModels.Category> conformedCategoryTable =
                this.ConformedTableFor<PriviNia.Core.ConformedDbModels.Category>(categoryTable);

            this.SourceField(conformedCategoryTable, (category) => category.Id)
                .IsEqualTo(d => d.Category_Id)
                .IsPartOfBusinessKey(EqualitySetting.NullValuesAreConsideredEqual);

            // Empty strings become null so that, with nulls compared as equal, a source Year of ""
            // matches a conformed model whose Year is null.
            this.SourceField(model => string.IsNullOrEmpty(model.Year) ? null : model.Year)
                .IsEqualTo(d => d.Year)
                .IsPartOfBusinessKey(EqualitySetting.NullValuesAreConsideredEqual);

            this.SourceField(s => string.IsNullOrEmpty(s.EquipmentModel) ? null : s.EquipmentModel)
                .IsEqualTo(d => d.Description)
                .IsPartOfBusinessKey(EqualitySetting.NullValuesAreConsideredEqual);

            // The same model text also fills Name, so Name and Description hold the same value for
            // these rows.
            this.SourceField(s => string.IsNullOrEmpty(s.EquipmentModel) ? null : s.EquipmentModel)
                .IsEqualTo(d => d.Name)
                .IsPartOfBusinessKey(EqualitySetting.NullValuesAreConsideredEqual);

            this.DestinationField(d => d.ModelType).TransformsDirectlyTo(PriviNia.Core.ConformedDbModels.ModelType.Equipment)
                .IsPartOfBusinessKey(EqualitySetting.Normal);
        }
    }
}
