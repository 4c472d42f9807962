using PriviNia.Core;
using PriviNia.Partners.Selrotix.Models.RecordBases;
using SqlGenerator;
using SqlGenerator.FieldRelationships;

namespace PriviNia.Partners.Selrotix.SqlGenerators
{
    /// <summary>
    /// Base for mapping the address columns of a Viewpoint record onto conformed addresses, scoped
    /// to one organization. Addresses are only ever inserted: a new address row goes in for each
    /// distinct address that the conformed table lacks.
    /// </summary>
    public abstract class ViewpointAddressToConformedBase<TSource> : TableRelationshipDefinition<TSource, Core.ConformedDbModels.Address> where TSource : ViewpointRecordBase
    {
        protected ViewpointAddressToConformedBase(int organizationId, AccountDbContext conformedContext = null)
            : base(new EntityTableProvider(new ViewpointContext(), conformedContext ?? new AccountDbContext()))
        {
            // Source rows are read as distinct records, so records sharing an address give one row.
            AreDistinctRecords = true;
            // The filter and the business key both use organizationId, so records of other
            // organizations are never matched or written.
            SourceWhere(s => s.OrganizationId == organizationId);
            SourceField(s => s.OrganizationId).IsEqualTo(t => t.Organization_Id).IsPartOfBusinessKey();
        }
    }
}
