/*
 * Maps equipment types onto conformed categories by trimmed description and code, always marking
 * them active.
 */
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Partners.SeltaZa.Models;
using EquipmentType = PriviNia.Partners.SeltaZa.Models.EquipmentType;

namespace PriviNia.Partners.SeltaZa.SqlGenerators
{
    public class EquipmentTypeToCategory : SeltaZaRelationshipBase<EquipmentType, PriviNia.Core.ConformedDbModels.Category>
    {
        public EquipmentTypeToCategory(int serviceId, int organizationId, SyncOptions syncOptions, Core.AccountDbContext conformedContext = null) 
            : base(serviceId, organizationId, syncOptions, conformedContext)
        {}

        public override void DefineObjectRelationship()
        {
            SourceField(s => s.Description.Trim()).IsEqualTo(d => d.Description).IsUsedInChangeCompare();
            SourceField(s => s.Code.Trim()).IsEqualTo(d => d.Number).IsUsedInChangeCompare();
            // Every category written through this mapping gets InActive false regardless of any
            // source value.
            DestinationField(d => d.InActive).TransformsDirectlyTo(false);

        }


    }
}
