/*
 * Maps the shipping address of each Viewpoint Job to a conformed Address. Five trimmed fields
 * together form the business key, so jobs whose trimmed addresses are identical resolve to one
 * key. Country is not mapped.
 */
using PriviNia.Core;
using SqlGenerator;
using PriviNia.Core.ConformedDbModels;

namespace PriviNia.Partners.Viewpoint.SqlGenerators
{
    public class JobShippingAddressToAddress : ViewpointAddressToConformedBase<PriviNia.Partners.Viewpoint.Models.Job>
    {
        public JobShippingAddressToAddress(int serviceId, int organizationId, bool isSystemOfRecord, AccountDbContext conformedContext = null)
            : base(serviceId, organizationId, isSystemOfRecord, conformedContext)
        {
        }
        public override void DefineObjectRelationship()
        {
            // These fields are trimmed but not turned into null, unlike the vendor address
            // mappers, which store blanks as null.
            SourceField(s => s.ShippingAddress.Address1).TrimsTo(address => address.Address1).IsPartOfBusinessKey();
            SourceField(s => s.ShippingAddress.Address2).TrimsTo(address => address.Address2).IsPartOfBusinessKey();
            SourceField(s => s.ShippingAddress.City).TrimsTo(address => address.City).IsPartOfBusinessKey();
            SourceField(s => s.ShippingAddress.State).TrimsTo(address => address.State).IsPartOfBusinessKey();
            SourceField(s => s.ShippingAddress.ZipCode).TrimsTo(address => address.Zip).IsPartOfBusinessKey();

            // A job is kept when any of Address1, City, State or ZipCode has text. A job with only
            // Address2 filled is skipped.
            SourceWhere(job => !string.IsNullOrEmpty(job.ShippingAddress.Address1) || !string.IsNullOrEmpty(job.ShippingAddress.City) ||
                               !string.IsNullOrEmpty(job.ShippingAddress.State) || !string.IsNullOrEmpty(job.ShippingAddress.ZipCode));
        }
    }
}
