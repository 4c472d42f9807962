/*
 * Builds conformed contacts from customer contact rows. Each row must join to its customer and to
 * its contact record, or it is dropped. It then optionally joins the contact's address and phone
 * records. The resolved conformed customer, the name, title, notes and email come from the contact
 * record. The address comes from the linked address and the cell phone from the linked phone, and
 * every mapped field takes part in change comparison.
 */
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Partners.SeltaZa.Models;
using Customer = PriviNia.Partners.SeltaZa.Models.Customer;

namespace PriviNia.Partners.SeltaZa.SqlGenerators
{
    public class CustomerContactsToContacts : SeltaZaRelationshipBase<CrContact, PriviNia.Core.ConformedDbModels.Contact>
    {
        public CustomerContactsToContacts(int serviceId, int organizationId, SyncOptions syncOptions, Core.AccountDbContext conformedContext = null)
            : base(serviceId, organizationId, syncOptions, conformedContext)
        {}

        public override void DefineObjectRelationship()
        {
            // Inner join on company code, customer code and organization, so a contact row with no
            // matching customer produces no destination record.
            var customerContactTable = InnerJoin<Customer>().On<CrContact>(SourceTable, (customer, contact) => customer.CompanyCode == contact.CompanyCode && customer.Code == contact.CustomerCode && customer.OrganizationId == contact.OrganizationId);

            // Resolves the conformed customer already synchronized for the joined source customer,
            // which becomes the contact's Customer reference.
            var confCustomerTable = ConformedTableFor<Core.ConformedDbModels.Customer>(customerContactTable);
            DestinationField(d => d.Customer).From(confCustomerTable, cust => cust).IsUsedInChangeCompare();

            // Also an inner join, so a customer contact whose Code has no contact record in the
            // same organization is dropped.
            var contactTable = InnerJoin<PaContact>().On<CrContact>(SourceTable, (contact, crContact) => contact.Code == crContact.Code && contact.OrganizationId == crContact.OrganizationId);
            // Left join: the address row is matched when its Code equals AddrID rendered as text,
            // and a contact without one keeps its row with null address fields.
            var linkedAddressTable = LeftJoin<PaAddress>().On(contactTable, (contact, crContact) => contact.Code == crContact.AddrID.ToString() && contact.OrganizationId == crContact.OrganizationId);
            // Same pattern as the address join, using PhoneID; an unmatched phone leaves CellPhone
            // null rather than dropping the contact.
            var linkedPhoneTable = LeftJoin<PaPhone>().On(contactTable, (contact, crContact) => contact.Code == crContact.PhoneID.ToString() && contact.OrganizationId == crContact.OrganizationId);

            DestinationField(d => d.FirstName).From(contactTable, c => c.FirstName).IsUsedInChangeCompare();
            DestinationField(d => d.MiddleName).From(contactTable, c => c.MiddleName).IsUsedInChangeCompare();
            DestinationField(d => d.LastName).From(contactTable, c => c.LastName).IsUsedInChangeCompare();
            DestinationField(d => d.JobTitle).From(contactTable, c => c.Title).IsUsedInChangeCompare();
            DestinationField(d => d.Notes).From(contactTable, c => c.Remarks).IsUsedInChangeCompare();

            DestinationField(d => d.Email).From(contactTable, c => c.Email1).IsUsedInChangeCompare();

            DestinationField(d => d.Address.Address1).From(linkedAddressTable, c => c.Addr1).IsUsedInChangeCompare();
            DestinationField(d => d.Address.Address2).From(linkedAddressTable, c => c.Addr2).IsUsedInChangeCompare();
            DestinationField(d => d.Address.City).From(linkedAddressTable, c => c.AddrCity).IsUsedInChangeCompare();
            DestinationField(d => d.Address.State).From(linkedAddressTable, c => c.AddrState).IsUsedInChangeCompare();
            DestinationField(d => d.Address.Country).From(linkedAddressTable, c => c.AddrCountry).IsUsedInChangeCompare();
            DestinationField(d => d.Address.Zip).From(linkedAddressTable, c => c.AddrZip).IsUsedInChangeCompare();

            DestinationField(d => d.CellPhone).From(linkedPhoneTable, c => c.Phone_Number).IsUsedInChangeCompare();
        }
    }
}
