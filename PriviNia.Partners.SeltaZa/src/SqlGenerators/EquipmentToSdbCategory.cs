/*
 * Derives category records from equipment. The trimmed EquipmentType becomes the category Name and
 * business key, rows with a null or empty type are filtered out, and then the base definitions are
 * added.
 */
using PriviNia.Core.ConformedDbModels;
using PriviNia.Partners.SeltaZa.Models;
using SqlGenerator.FieldRelationships;

namespace PriviNia.Partners.SeltaZa.SqlGenerators
{
    public class EquipmentToSdbCategory : SdbTransformRelationship<Equipment, Models.Category>
    {
        public EquipmentToSdbCategory(int organizationId) : base(organizationId) { }
        
        public override void DefineObjectRelationship()
        {
            SourceField(s => s.EquipmentType.Trim()).IsEqualTo(d => d.Name).IsPartOfBusinessKey(); 
            SourceWhere(s => !string.IsNullOrEmpty(s.EquipmentType));

            base.DefineObjectRelationship();
        }
    }
}
