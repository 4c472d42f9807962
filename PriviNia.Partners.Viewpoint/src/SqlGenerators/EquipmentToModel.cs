/*
 * Derives distinct tool models from equipment, keyed on trimmed name, description and year (nulls
 * taken as empty), model type Tool, manufacturer and category. Manufacturer and category ids come
 * from left joins within the source organization. Their key comparison treats null on both sides
 * as equal, so equipment with no make or no matching category still resolves to a single model.
 */
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.SqlGenerator.Legacy;
using PriviNia.Partners.Viewpoint.Models;
using System.Data.Entity;
using SqlGenerator;

namespace PriviNia.Partners.Viewpoint.SqlGenerators
{
    public class EquipmentToModel : ConformedTableRelationshipDefinition<Equipment, Model>
    {
        public EquipmentToModel(int serviceId, int organizationId, bool isSystemOfRecord, PriviNia.Core.AccountDbContext conformedContext = null)
            : base(serviceId, organizationId, isSystemOfRecord, new ViewpointContext(), conformedContext)
        {
            AreDistinctRecords = true;
        }

        public override void DefineObjectRelationship()
        {
            SourceField(s => s.Model ?? string.Empty).TrimsTo(t => t.Name).IsPartOfBusinessKey().IsUsedInChangeCompare();
            SourceField(s => s.Description ?? string.Empty).TrimsTo(t => t.Description).IsPartOfBusinessKey().IsUsedInChangeCompare();

            DestinationField(t => t.ModelType).TransformsDirectlyTo(ModelType.Tool).IsPartOfBusinessKey();
            // Year is part of the key but is left out of the change compare.
            SourceField(s => s.Year ?? string.Empty).TrimsTo(t => t.Year).IsPartOfBusinessKey();

            var manufacturerTable = LeftJoin<Manufacturer>()
                .On(SourceTable, (tma, s) => (string.IsNullOrEmpty(s.Make) ? string.Empty : s.Make.Trim()) == tma.Name && tma.Organization_Id == s.OrganizationId);
            SourceField(manufacturerTable, m => m.Id).IsEqualTo(t => t.Manufacturer_Id).IsPartOfBusinessKey(EqualitySetting.NullValuesAreConsideredEqual).IsUsedInChangeCompare();

            // The category is matched by trimmed category code and type "Tool" in the same
            // organization, not by the equipment's category id.
            var categoryTable = LeftJoin<Category>()
                .On(SourceTable, (tc, s) => tc.Organization_Id == s.OrganizationId && tc.Number.Trim() == s.CategoryCode.Trim() && tc.CategoryType == "Tool");
            SourceField(categoryTable, c => c.Id).IsEqualTo(t => t.Category_Id).IsPartOfBusinessKey(EqualitySetting.NullValuesAreConsideredEqual).IsUsedInChangeCompare();

            // These fixed origin values are the same ones EquipmentToManufacturer writes.
            DestinationField(t => t.OriginalClientObjectId).TransformsDirectlyTo("Equipments");
            DestinationField(t => t.OriginalSourceObjectId).TransformsDirectlyTo(0);
            DestinationField(t => t.ModifiedSourceObjectId).TransformsDirectlyTo(0);
            DestinationField(t => t.Deleted).TransformsDirectlyTo(false);
        }
    }
}
