/*
 * Derives manufacturer records from equipment, using the trimmed EquipmentMake as the Name and
 * business key. The filter that drops rows with a null or empty EquipmentMake is registered after
 * the base definitions.
 */
using System;
using System.Linq.Expressions;
using PriviNia.Partners.SeltaZa.Models;
using SqlGenerator.FieldRelationships;

namespace PriviNia.Partners.SeltaZa.SqlGenerators
{
    public class EquipmentToSdbManufacturer : SdbTransformRelationship<Equipment, Models.Manufacturer>
    {
        public EquipmentToSdbManufacturer(int organizationId) : base(organizationId) { }

        public override void DefineObjectRelationship()
        {
            SourceField(s => s.EquipmentMake.Trim()).IsEqualTo(d => d.Name).IsPartOfBusinessKey();

            base.DefineObjectRelationship();

            SourceWhere(s => !string.IsNullOrEmpty(s.EquipmentMake));
        }
    }
}
