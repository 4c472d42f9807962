/*
 * Maps a Viewpoint customer's shipping address onto conformed address fields with the same five
 * pairs as the billing address mapping, reading from ShippingAddress instead of BillingAddress.
 * DefineObjectRelationship declares each pair through the base class's fluent SourceField, TrimsTo
 * and IsPartOfBusinessKey chain. The constructor only forwards its arguments to the base.
 */
using System.Linq.Expressions;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Partners.Viewpoint.Models;
using Customer = PriviNia.Partners.Viewpoint.Models.Customer;

namespace PriviNia.Partners.Viewpoint.SqlGenerators
{
    public class CustomerShippingAddressToAddress : ViewpointAddressToConformedBase<Customer>
    {
        public CustomerShippingAddressToAddress(int serviceId, int organizationId, bool isSystemOfRecord, Core.AccountDbContext conformedContext = null) : base(serviceId, organizationId, isSystemOfRecord, conformedContext)
        {
        }

        public override void DefineObjectRelationship()
        {

            // Each of the five pairs is marked with IsPartOfBusinessKey, Address2 included.
            this.SourceField(customer => customer.ShippingAddress.Address1)
                .TrimsTo(address => address.Address1)
                .IsPartOfBusinessKey();

            this.SourceField(customer => customer.ShippingAddress.Address2)
                .TrimsTo(address => address.Address2)
                .IsPartOfBusinessKey();

            this.SourceField(customer => customer.ShippingAddress.City)
                .TrimsTo(address => address.City)
                .IsPartOfBusinessKey();

            this.SourceField(customer => customer.ShippingAddress.State)
                .TrimsTo(address => address.State)
                .IsPartOfBusinessKey();

            // Only here do the names differ: the source's ZipCode lands in the target's Zip.
            this.SourceField(customer => customer.ShippingAddress.ZipCode)
                .TrimsTo(address => address.Zip)
                .IsPartOfBusinessKey();
        }

    }
}
