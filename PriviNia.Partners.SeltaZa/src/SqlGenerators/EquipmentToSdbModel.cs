/*
 * Derives model records from equipment, keyed on the trimmed Year, EquipmentModel, EquipmentMake
 * and EquipmentType taken together. EquipmentToItems later matches items to these models on the
 * same four values, treating null and empty as equal.
 */
using PriviNia.Core.ConformedDbModels;
using PriviNia.Partners.SeltaZa.Models;
using SqlGenerator.FieldRelationships;

namespace PriviNia.Partners.SeltaZa.SqlGenerators
{
    public class EquipmentToSdbModel : SdbTransformRelationship<Equipment, Models.Model>
    {
        public EquipmentToSdbModel(int organizationId) : base(organizationId) { }

        public override void DefineObjectRelationship()
        {
            SourceField(s => s.Year.Trim()).IsEqualTo(d => d.Year).IsPartOfBusinessKey();
            SourceField(s => s.EquipmentModel.Trim()).IsEqualTo(d => d.EquipmentModel).IsPartOfBusinessKey();
            SourceField(s => s.EquipmentMake.Trim()).IsEqualTo(d => d.EquipmentMake).IsPartOfBusinessKey();
            SourceField(s => s.EquipmentType.Trim()).IsEqualTo(d => d.EquipmentType).IsPartOfBusinessKey();
            
            // A row is kept when at least one of the four fields is non-empty. Only rows where all
            // four are null or empty are skipped.
            SourceWhere(s => !string.IsNullOrEmpty(s.Year) || !string.IsNullOrEmpty(s.EquipmentModel) || !string.IsNullOrEmpty(s.EquipmentMake) || !string.IsNullOrEmpty(s.EquipmentType));

            base.DefineObjectRelationship();
        }
    }
}
