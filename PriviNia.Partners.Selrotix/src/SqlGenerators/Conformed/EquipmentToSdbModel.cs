/*
 * Maps equipment to model rows keyed on trimmed Year, Model, Make and Description plus category
 * key and company. The same columns form the model join in EquipmentToItem, so a change here must
 * be mirrored there.
 */
using SqlGenerator;
using System;

namespace PriviNia.Partners.Selrotix.SqlGenerators.Conformed
{
    public class EquipmentToSdbModel : SdbTransformRelationship<Models.Equipment, Models.SdbModel>
    {
        public EquipmentToSdbModel(int organizationId) : base(organizationId)
        {

        }

        public override void DefineObjectRelationship()
        {
            base.SourceField(s => s.Year.Trim()).IsEqualTo(d => d.Year).IsPartOfBusinessKey(equalitySetting: EqualitySetting.Normal);
            base.SourceField(s => s.Model.Trim()).IsEqualTo(d => d.EquipmentModel).IsPartOfBusinessKey(equalitySetting: EqualitySetting.Normal);
            base.SourceField(s => s.Make.Trim() ?? EquipmentToSdbManufacturer.NoManufacturerName).IsEqualTo(d => d.EquipmentMake).IsPartOfBusinessKey(equalitySetting: EqualitySetting.Normal);
            base.SourceField(s => s.CategoryKeyID).IsEqualTo(d => d.CategoryKeyId).IsPartOfBusinessKey(equalitySetting: EqualitySetting.Normal);
            base.SourceField(s => s.Description.Trim()).IsEqualTo(d => d.EquipmentDescription).IsPartOfBusinessKey(equalitySetting: EqualitySetting.Normal);
            base.SourceField(s => s.Company).IsEqualTo(d => d.Company).IsPartOfBusinessKey();
            // A row is skipped only when Year, Model, Make and Description are all null or empty
            // and CategoryKeyID is null; one filled column is enough to produce a model row.
            base.SourceWhere(s => !string.IsNullOrEmpty(s.Year) || !string.IsNullOrEmpty(s.Model) || 
                                  !string.IsNullOrEmpty(s.Make) || !string.IsNullOrEmpty(s.Description) ||
                                  s.CategoryKeyID != null);

            base.DefineObjectRelationship();
        }
    }
}
