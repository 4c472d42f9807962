/*
 * Maps Viewpoint equipment categories to conformed categories of the fixed type Tool. The key is
 * the trimmed category code, compared with case sensitivity, together with that type.
 */
using PriviNia.Core;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Partners.Viewpoint.Models;
using SqlGenerator;

namespace PriviNia.Partners.Viewpoint.SqlGenerators
{

    public class EquipmentCategoryToCategory : ViewpointTableRelationshipDefinitionBase<EquipmentCategory ,Category  >
    {
        public EquipmentCategoryToCategory(int serviceId, int organizationId, bool isSystemOfRecord, AccountDbContext conformedContext = null)
            : base(serviceId, organizationId, isSystemOfRecord, conformedContext)
        {
         
        }

         public override void DefineObjectRelationship()
         {
             // Because the comparison is case sensitive, codes AB and ab become distinct
             // categories.
             SourceField(s => s.EquipCatCode)
                .TrimsTo(t => t.Number)
                .IsPartOfBusinessKey(EqualitySetting.Normal, CaseSensitivitySetting.IsCaseSensitive);

                // Rows with a null code are excluded, since the code is part of the key.
                SourceWhere(s => s.EquipCatCode != null);

             SourceField(s => s.Description)
                .IsEqualTo(t => t.Description)
                .IsUsedInChangeCompare();
             
             // Putting the fixed type Tool in the key keeps these rows apart from categories of
             // other types that have the same number.
             DestinationField(t => t.CategoryType, false)
                .TransformsDirectlyTo("Tool")
                .IsPartOfBusinessKey(EqualitySetting.Normal, CaseSensitivitySetting.Normal)
                .IsPartOfBusinessKey(EqualitySetting.Normal, CaseSensitivitySetting.Normal);

        }
        
        /// <summary>
        /// InActive is set to false only on insert. The base insert-only mappings are then added.
        /// </summary>
        public override void DefineObjectRelationshipForInsertsOnly()
        {
            DestinationField(t => t.InActive, false)
                .TransformsDirectlyTo(false);
            base.DefineObjectRelationshipForInsertsOnly();
        }
    }

}
