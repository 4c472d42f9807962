/*
 * Two abstract bases for Sage 300 CRE to conformed generators. Each creates a new
 * Sage300CreContext as the service side and passes the ids, the options and the optional conformed
 * context on to SdbToConformedRelationship. The second base also matches source rows to conformed
 * rows by id and sets Deleted to false on inserts.
 */
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ServiceDatabase;
using PriviNia.Core.SqlGenerator;

namespace PriviNia.Partners.Sage300Cre.SqlGenerators
{
    public abstract class Sage300SdbToConformedBase<TSdb, TConformed> : SdbToConformedRelationship<TSdb, TConformed>
        where TSdb : class, IServiceDatabaseObject
        where TConformed : Core.ConformedDbModels.ConformedBase
    {
        public Sage300CreContext ServiceDatabaseContext { get; }

        protected Sage300SdbToConformedBase(int serviceId, int organizationId, SyncOptions syncOptions, Core.AccountDbContext conformedContext = null)
            : base(serviceId, organizationId, syncOptions, new Sage300CreContext(), conformedContext)
        {
            // The cast exposes the context the base received as its concrete Sage 300 CRE type.
            ServiceDatabaseContext = (Sage300CreContext) base.ServiceDatabaseContext;
        }

    }


    public abstract class Sage300CreConformedRelationship<TSource, TDestination> : SdbToConformedRelationship<TSource, TDestination>
        where TSource : Models.Sage300CreBase
        where TDestination : Core.ConformedDbModels.ConformedBase
    {
        protected Sage300CreConformedRelationship(int serviceId, int organizationId, SyncOptions syncOptions, Core.AccountDbContext conformedContext)
            : base(serviceId, organizationId, syncOptions, new Sage300CreContext(), conformedContext)
        {
        }

        public override void DefineObjectRelationshipForInsertsOnly()
        {
            // A source row pairs with the conformed row whose OriginalClientObjectId equals its
            // Id; for example, source Id 42 matches OriginalClientObjectId 42.
            SourceField(source => source.Id)
                .IsEqualTo(target => target.OriginalClientObjectId);

            // Newly inserted conformed rows always start with Deleted set to false, whatever the
            // source holds.
            DestinationField(t => t.Deleted).TransformsDirectlyTo(false);
            base.DefineObjectRelationshipForInsertsOnly();
        }
    }
}
