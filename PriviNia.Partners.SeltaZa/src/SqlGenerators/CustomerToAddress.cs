/*
 * Turns customer address columns into conformed addresses keyed on five trimmed fields, skipping
 * customers with no usable address.
 */
using PriviNia.Partners.SeltaZa.Models;
using Customer = PriviNia.Partners.SeltaZa.Models.Customer;

namespace PriviNia.Partners.SeltaZa.SqlGenerators
{
    public class CustomerToAddress : PelrodorAddressToConformedBase<Customer>
    {
        public CustomerToAddress(int organizationId, Core.AccountDbContext conformedContext = null)
            : base(organizationId, conformedContext)
        { }

        public override void DefineObjectRelationship()
        {
            // Empty strings are turned into null so that an empty column and a missing one give
            // the same business key value.
            SourceField(s => string.IsNullOrEmpty(s.Address1)
                            ? null
                            : s.Address1)
                .TrimsTo(address => address.Address1).IsPartOfBusinessKey();
            // Address2 is part of the key as well, so two customers differing only in Address2
            // yield separate addresses.
            SourceField(s => string.IsNullOrEmpty(s.Address2)
                           ? null
                           : s.Address2)
               .TrimsTo(address => address.Address2).IsPartOfBusinessKey();
            SourceField(s => string.IsNullOrEmpty(s.City)
                           ? null
                           : s.City)
               .TrimsTo(address => address.City).IsPartOfBusinessKey();
            SourceField(s => string.IsNullOrEmpty(s.State)
                           ? null
                           : s.State)
               .TrimsTo(address => address.State).IsPartOfBusinessKey();
            SourceField(s => string.IsNullOrEmpty(s.ZipCode)
                           ? null
                           : s.ZipCode)
               .TrimsTo(address => address.Zip).IsPartOfBusinessKey();
            // Address2 is not checked here, so a customer whose only filled field is Address2
            // produces no address row.
            SourceWhere(job => !string.IsNullOrEmpty(job.Address1) || !string.IsNullOrEmpty(job.State) || !string.IsNullOrEmpty(job.City) || !string.IsNullOrEmpty(job.ZipCode));

        }
    }
}
