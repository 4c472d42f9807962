/*
 * Maps a Viewpoint customer's billing address onto conformed address fields.
 * DefineObjectRelationship declares five source-to-target pairs through the base class's fluent
 * SourceField, TrimsTo and IsPartOfBusinessKey chain. The constructor only hands the service id,
 * organization id, system-of-record flag and optional conformed context to the base.
 */
using System.Linq.Expressions;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Partners.Viewpoint.Models;
using Customer = PriviNia.Partners.Viewpoint.Models.Customer;

namespace PriviNia.Partners.Viewpoint.SqlGenerators
{
    public class CustomerBillingAddressToAddress : ViewpointAddressToConformedBase<Customer >
    {
        public CustomerBillingAddressToAddress(int serviceId, int organizationId, bool isSystemOfRecord, Core.AccountDbContext conformedContext = null) : base(serviceId, organizationId, isSystemOfRecord, conformedContext)
        {
        }

        public override void DefineObjectRelationship()
        {

            // Every one of the five pairs, Address2 included, is chained to IsPartOfBusinessKey,
            // so none of the billing address fields is left out of that key.
            this.SourceField(s => s.BillingAddress.Address1)
                .TrimsTo(address => address.Address1)
                .IsPartOfBusinessKey();

            this.SourceField(s => s.BillingAddress.Address2)
                .TrimsTo(address => address.Address2)
                .IsPartOfBusinessKey();

            this.SourceField(s => s.BillingAddress.City)
                .TrimsTo(address => address.City)
                .IsPartOfBusinessKey();

            this.SourceField(s => s.BillingAddress.State)
                .TrimsTo(address => address.State)
                .IsPartOfBusinessKey();

            // Only this pair has different names on the two sides: the source's ZipCode feeds the
            // target's Zip.
            this.SourceField(s => s.BillingAddress.ZipCode)
                .TrimsTo(address => address.Zip)
                .IsPartOfBusinessKey();
        }
    }
}
