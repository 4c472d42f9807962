/*
 * Maps source customer rows onto conformed customers and links each one to an address row in the
 * same organization whose trimmed street lines, city and zip equal the customer's. The trimmed
 * Code is the business key, paired with Number. Name, contact, email, phone, fax and the billing
 * address Id are compared to detect changes. SeltaZaRelationshipBase supplies the source database
 * and the fields set only on insert.
 */
using PriviNia.Core;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ConformedDbModels;
using Models = PriviNia.Partners.SeltaZa.Models;

namespace PriviNia.Partners.SeltaZa.SqlGenerators
{
    public class CustomerToCustomer : SeltaZaRelationshipBase<Models.Customer, Core.ConformedDbModels.Customer>
    {
        public CustomerToCustomer(int serviceId, int organizationId, SyncOptions syncOptions, AccountDbContext conformedContext = null) : base(serviceId, organizationId, syncOptions,
            conformedContext)
        {
        }

        public override void DefineObjectRelationship()
        {
            // The join matches the source City against the destination's City column; a
            // missing address leaves the join empty rather than dropping the customer.
            var address = LeftJoin<Address>().On<Models.Customer>(SourceTable,
                (a, s) => (a.Address1.Trim() == s.Address1.Trim()
                           || (string.IsNullOrEmpty(a.Address1) && string.IsNullOrEmpty(s.Address1)))
                          && (a.Address2.Trim() == s.Address2.Trim()
                              || (string.IsNullOrEmpty(a.Address2) && string.IsNullOrEmpty(s.Address2)))
                          && (a.City.Trim() == s.City.Trim() || (string.IsNullOrEmpty(a.City) && string.IsNullOrEmpty(s.City)))
                          && (a.Zip.Trim() == s.ZipCode.Trim() || (string.IsNullOrEmpty(a.Zip) && string.IsNullOrEmpty(s.ZipCode)))
                          && (a.Organization_Id == s.OrganizationId));

            // The billing address Id comes from the joined address. Each join condition above
            // counts two empty or missing values as equal, so a customer with no Address2 still
            // matches an address that has none.
            SourceField(address, a => a.Id).IsEqualTo(d => d.BillingAddress_Id).IsUsedInChangeCompare();

            SourceField(s => s.Name).IsEqualTo(v => v.Name).IsUsedInChangeCompare();
            SourceField(s => s.CustomerEmail).IsEqualTo(v => v.Email).IsUsedInChangeCompare();
            SourceField(s => s.Phone).IsEqualTo(v => v.Phone).IsUsedInChangeCompare();
            SourceField(s => s.FaxPhone).IsEqualTo(v => v.Fax).IsUsedInChangeCompare();

            // Trimming Code lets "C1 " and "C1" pair with the same Number.
            SourceField(s => s.Code.Trim()).IsEqualTo(t => t.Number).IsPartOfBusinessKey();
            SourceField(s => s.Contact1).IsEqualTo(t => t.ContactName).IsUsedInChangeCompare();
        }
    }
}
