/*
 * Base rule set for copying Viewpoint records into conformed Address rows. It reads from a
 * ViewpointContext, writes through the given or a new AccountDbContext, and keeps only one
 * organization's sources, with that organization in each row's business key.
 */
using PriviNia.Core.ConformedDbModels;
using PriviNia.Partners.Viewpoint.Models;
using SqlGenerator;
using SqlGenerator.FieldRelationships;

namespace PriviNia.Partners.Viewpoint.SqlGenerators
{
    public class ViewpointAddressToConformedBase<TSource> : TableRelationshipDefinition<TSource, Core.ConformedDbModels.Address> where TSource : ViewpointRecordBase
    {
        protected ViewpointAddressToConformedBase(int serviceId, int organizationId, bool isSystemOfRecord, Core.AccountDbContext conformedContext = null)
            : base(new EntityTableProvider(new ViewpointContext(), conformedContext ?? new Core.AccountDbContext()))
        {
            AreDistinctRecords = true;
            SourceWhere(s => s.OrganizationId == organizationId);
            SourceField(s => s.OrganizationId).IsEqualTo(t => t.Organization_Id).IsPartOfBusinessKey();
        }

        /// <summary>
        /// Adds no fields, so only the constructor's organization rules apply unless a subclass
        /// overrides this method.
        /// </summary>
        public override void DefineObjectRelationship()
        {
        }
    }
}
