/*
 * Serves as the shared base for the Sage 100 Contractor to conformed relationships. It gives each
 * relationship a new Sage 100 Contractor service database context and maps Deleted to false. On
 * inserts only, it also records the source row's Id in the destination.
 */
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.ServiceDatabase;
using PriviNia.Core.SqlGenerator;
using PriviNia.Partners.Sage100Contractor.Models;

namespace PriviNia.Partners.Sage100Contractor.SqlGenerators.Conformed
{
    public abstract class Sage100ContractorConformedRelationship<TSource, TDestination> :
        SdbToConformedRelationship<TSource, TDestination>
        where TSource : Models.Sage100ContractorBase
        where TDestination : ConformedBase
    {

        protected Sage100ContractorConformedRelationship(int serviceId, int organizationId, Core.ConfigModels.Synchronizer.SyncOptions syncOptions, Core.AccountDbContext conformedContext) : base(serviceId, organizationId, syncOptions, new Sage100ContractorContext(), conformedContext) { }

        /// <summary>
        /// The service database context given to the base, as the Sage 100 context it is.
        /// </summary>
        protected new Sage100ContractorContext ServiceDatabaseContext => (Sage100ContractorContext)base.ServiceDatabaseContext;


        public override void DefineObjectRelationship()
        {
            // Each subclass here calls this first, so false is written into Deleted for every row
            // they map.
            this.DestinationField(t => t.Deleted, false).TransformsDirectlyTo(false);
        }

        public override void DefineObjectRelationshipForInsertsOnly()
        {
            // OriginalClientObjectId is set only on insert, so the link back to the source Id is
            // written once and takes no part in the change comparison.
            this.SourceField(source => source.Id).IsEqualTo(target => target.OriginalClientObjectId);

            base.DefineObjectRelationshipForInsertsOnly();
        }

    }

}
