/*
 * Derives manufacturer rows from equipment makes, keyed on the trimmed make, with a null make
 * becoming an empty name. AreDistinctRecords is set in the constructor so that equipment sharing a
 * make collapses to one manufacturer. The fixed origin fields mark each row as coming from
 * "Equipments" and not deleted.
 */
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.SqlGenerator.Legacy;
using PriviNia.Partners.Viewpoint.Models;
using System.Data.Entity;

namespace PriviNia.Partners.Viewpoint.SqlGenerators
{
    public class EquipmentToManufacturer : ConformedTableRelationshipDefinition<Equipment, Manufacturer>
    {
        public EquipmentToManufacturer(int serviceId, int organizationId, bool isSystemOfRecord, PriviNia.Core.AccountDbContext conformedContext = null)
            : base(serviceId, organizationId, isSystemOfRecord, new ViewpointContext(), conformedContext)
        {
            AreDistinctRecords = true;
        }

        public override void DefineObjectRelationship()
        {
            // Null makes map to an empty name, which is the value EquipmentToItem's manufacturer
            // join compares against.
            SourceField(equipment => equipment.Make ?? string.Empty).TrimsTo(manufacturer => manufacturer.Name).IsPartOfBusinessKey().IsUsedInChangeCompare();
            // Description gets the trimmed make without the empty-string replacement and is not
            // part of the key.
            SourceField(s => s.Make).TrimsTo(t => t.Description).IsUsedInChangeCompare();

            DestinationField(t => t.OriginalClientObjectId).TransformsDirectlyTo("Equipments");
            DestinationField(t => t.OriginalSourceObjectId).TransformsDirectlyTo(0);
            DestinationField(t => t.ModifiedSourceObjectId).TransformsDirectlyTo(0);
            DestinationField(t => t.Deleted).TransformsDirectlyTo(false);
        }
    }
}
