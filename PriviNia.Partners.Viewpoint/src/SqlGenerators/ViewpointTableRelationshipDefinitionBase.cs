/*
 * Shared base for Viewpoint-to-conformed mappings. It pairs a new ViewpointContext source with the
 * supplied or a new AccountDbContext and adds insert-only rules common to each subclass.
 */
using System.Linq.Expressions;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.SqlGenerator.Legacy;
using PriviNia.Partners.Viewpoint.Models;

namespace PriviNia.Partners.Viewpoint.SqlGenerators
{
    public abstract class ViewpointTableRelationshipDefinitionBase<TSource, TDestination>
        : ConformedTableRelationshipDefinition<TSource, TDestination> where TSource : ViewpointRecordBase where TDestination : ConformedBase
    {
        protected ViewpointTableRelationshipDefinitionBase(int serviceId, int organizationId, bool isSystemOfRecord, Core.AccountDbContext conformedContext = null)
            : base(serviceId, organizationId, isSystemOfRecord, new ViewpointContext(), conformedContext ?? new Core.AccountDbContext())
        {
        }

        public override void DefineObjectRelationshipForInsertsOnly()
        {
            // On insert only, the Viewpoint KeyId is stored as OriginalClientObjectId and Deleted
            // starts as false; the base call then adds its own insert-only rules.
            SourceField(s => s.KeyId).IsEqualTo(t => t.OriginalClientObjectId);
            DestinationField(t => t.Deleted).TransformsDirectlyTo(false);

            base.DefineObjectRelationshipForInsertsOnly();
        }
    }
}
