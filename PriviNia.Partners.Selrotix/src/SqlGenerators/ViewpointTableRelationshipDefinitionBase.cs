/*
 * Base for mappings from Viewpoint records into conformed records. The shorter constructor passes
 * a new ViewpointContext to the base, and the other takes every context from the caller.
 * Insert-only setup links each new conformed row to its source by storing KeyId in
 * OriginalClientObjectId. It also sets Deleted to false and then adds the base class's own
 * insert-only mappings.
 */
using PriviNia.Core;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.ServiceDatabase;
using PriviNia.Core.SqlGenerator;
using PriviNia.Partners.Selrotix.Models;
using PriviNia.Partners.Selrotix.Models.RecordBases;
using SqlGenerator;

namespace PriviNia.Partners.Selrotix.SqlGenerators
{
    public abstract class ViewpointTableRelationshipDefinitionBase<TSource, TDestination> : SdbToConformedRelationship<TSource, TDestination> where TSource : ViewpointRecordBase where TDestination : ConformedBase
    {
        protected ViewpointTableRelationshipDefinitionBase(int serviceId, int organizationId, SyncOptions syncOptions, AccountDbContext conformedContext = null)
            : base(serviceId, organizationId, syncOptions, new ViewpointContext(), conformedContext)
        { }

        protected ViewpointTableRelationshipDefinitionBase(ISqlGeneratorExecutionContext executionContext, ITableProvider tableProvider, AccountDbContext conformedContext, ViewpointContext sdbContext)
            : base(executionContext, tableProvider, conformedContext, sdbContext)
        {
        }

        public override void DefineObjectRelationshipForInsertsOnly()
        {
            SourceField(source => (object)source.KeyId)
                .IsEqualTo(target => (object)target.OriginalClientObjectId);

            DestinationField(t => (object)t.Deleted, false)
                .TransformsDirectlyTo(false);

            // This base call runs after the two mappings above. Subclasses that override this
            // method call it first so that the KeyId link and the Deleted default are still
            // defined.
            base.DefineObjectRelationshipForInsertsOnly();
        }

    }
}
