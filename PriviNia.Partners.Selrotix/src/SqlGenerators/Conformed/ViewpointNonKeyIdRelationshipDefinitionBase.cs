/*
 * Base for definitions whose source records derive from ViewpointRecordBaseNoKeyId. The simpler
 * constructor creates its own ViewpointContext for the source side. On inserts, the source
 * ServiceDbId is paired with OriginalClientObjectId and Deleted is set to false, and then the base
 * insert rules run.
 */
namespace PriviNia.Partners.Selrotix.SqlGenerators.Conformed
{
    using PriviNia.Core;
    using PriviNia.Core.ConformedDbModels;
    using PriviNia.Core.ConfigModels.Synchronizer;
    using PriviNia.Core.SqlGenerator;
    using PriviNia.Partners.Selrotix.Models.RecordBases;
    using SqlGenerator;
    
    public abstract class ViewpointNonKeyIdRelationshipDefinitionBase<TSource, TDestination> : SdbToConformedRelationship<TSource, TDestination>
        where TSource : ViewpointRecordBaseNoKeyId
        where TDestination : ConformedBase
    {
        /// <summary>
        /// Each instance gets a new ViewpointContext; conformedContext may be omitted and is passed
        /// on as null.
        /// </summary>
        protected ViewpointNonKeyIdRelationshipDefinitionBase(int serviceId, int organizationId, SyncOptions syncOptions, AccountDbContext conformedContext = null) 
            : base(serviceId, organizationId, syncOptions, new ViewpointContext(), conformedContext)
        {
        }

        protected ViewpointNonKeyIdRelationshipDefinitionBase(ISqlGeneratorExecutionContext executionContext, ITableProvider tableProvider, AccountDbContext conformedContext, ViewpointContext sdbContext) 
            : base(executionContext, tableProvider, conformedContext, sdbContext)
        {
        }

        public override void DefineObjectRelationshipForInsertsOnly()
        {
            this.SourceField((TSource s) => s.ServiceDbId).IsEqualTo((TDestination d) => d.OriginalClientObjectId);
            // New rows always start with Deleted false, whatever the source holds.
            this.DestinationField((TDestination t) => t.Deleted, false).TransformsDirectlyTo(false);
         
            // Called after the pairs above, so the base class's insert rules are added as well.
            base.DefineObjectRelationshipForInsertsOnly();
        }
    }
}
