/*
 * Maps locations onto conformed locations by description and code, compared without trimming, and
 * never marks them as stockpoints.
 */
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Partners.SeltaZa.Models;
using Location = PriviNia.Partners.SeltaZa.Models.Location;

namespace PriviNia.Partners.SeltaZa.SqlGenerators
{
    public class LocationToConfLocation : SeltaZaRelationshipBase<Location, PriviNia.Core.ConformedDbModels.Location>
    {
        public LocationToConfLocation(int serviceId, int organizationId, SyncOptions equipmentSyncOptions, Core.AccountDbContext conformedContext = null)
            : base(serviceId, organizationId, equipmentSyncOptions, conformedContext) 
        {}

        public override void DefineObjectRelationship()
        {
            SourceField(s => s.Description).IsEqualTo(d => d.Description).IsUsedInChangeCompare();
            SourceField(s => s.Code).IsEqualTo(d => d.Number).IsUsedInChangeCompare();
            // Every location written here gets IsStockpoint false whatever the source holds.
            DestinationField(d => d.IsStockpoint).TransformsDirectlyTo(false);
        }
    }
}
