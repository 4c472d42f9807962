/*
 * Maps equipment makes to manufacturer rows keyed on Name, using the trimmed make, or
 * NoManufacturerName when that is null.
 */
using SqlGenerator;
using System;

namespace PriviNia.Partners.Selrotix.SqlGenerators.Conformed
{
    public class EquipmentToSdbManufacturer : SdbTransformRelationship<Models.Equipment, Models.SdbManufacturer>
    {
        /// <summary>
        /// The model mapping and the Item model join both match against this same constant.
        /// </summary>
        public const string NoManufacturerName = "(none)";

        public EquipmentToSdbManufacturer(int organizationId) : base(organizationId)
        {

        }

        public override void DefineObjectRelationship()
        {
            base.SourceField(s => s.Make.Trim() ?? NoManufacturerName).IsEqualTo(d => d.Name).IsPartOfBusinessKey();

            base.DefineObjectRelationship();
        }
    }
}
