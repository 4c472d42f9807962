/*
 * Writes customer contacts through the "SMCustomerContact" form within the caller's transaction.
 * AddContacts adds each contact as a new record under the given customer key and saves once.
 * ChangeContacts compares stored contacts with the incoming list by ContactSeq. It deletes the
 * missing ones with direct SQL and sends only new ones to AddContacts.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Dapper;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.FormToolingV2;
using Velrilin.Attachments.Vista.sm.v2.customers._Models;

namespace Velrilin.Attachments.Vista.sm.v2.customers._CustomerContacts
{
    public class CustomerContactsService
    {
        public static (bool success, IEnumerable<IDictionary<string, object>> responseItems, IEnumerable<ValidationResult> errors) 
            AddContacts(CustomerKey customerKey, IEnumerable<JToken> contacts, IDbTransaction transaction)
        {
            var form = FormFactory.LoadForm<Form>("SMCustomerContact", transaction);

            // Each contact gets its own Add; the customer's SMCo, Customer and CustGroup are set
            // before the contact's own fields are applied.
            foreach (var contact in contacts)
            {
                form.Add(transaction, customerKey.SMCo);
                form.ActivateFormProperties(new[] { "ContactGroup" });
                form.SetFormPropertyAndActivate("SMCo", customerKey.SMCo, transaction);
                form.SetFormPropertyAndActivate("Customer", customerKey.Customer, transaction);
                form.SetFormPropertyAndActivate("CustGroup", customerKey.CustGroup, transaction);
                form.SetFormPropertiesAndActivateFromJToken(contact, transaction);
            }

            // One Save writes every contact added in the loop, and its result is returned
            // unchanged.
            return form.Save(transaction);
        }

        public static (bool success, IEnumerable<IDictionary<string, object>> responseItems, IEnumerable<ValidationResult> errors) 
            ChangeContacts(CustomerKey customerKey, JToken contactToken, IDbTransaction transaction)
        {
            var currentContacts = transaction.Connection.Query<CustomerContactKey>(@"SELECT * FROM SMCustomerContact with (nolock) 
                  WHERE SMCo = @SMCo AND CustGroup = @CustGroup AND Customer = @Customer", customerKey, transaction);
            
            // Example: stored ContactSeq 1 and 2, incoming 2 and 3; seq 1 is deleted, seq 3 is
            // added, and seq 2 is left as stored, because matching contacts are not updated here.
            var contactToRemove = currentContacts.Where(c => !contactToken.Any(o => customerKey.SMCo == c.SMCo &&
                customerKey.CustGroup == c.CustGroup &&
                customerKey.Customer == c.Customer &&
                o["ContactSeq"].Value<int>() == c.ContactSeq));

            if(contactToRemove != null && contactToRemove.Any())
            {
                RemoveContacts(contactToRemove, transaction);
            }

            // Compared against the contacts read before the deletions, which Dapper buffers, so
            // removing rows above does not change this set.
            var contactsToAdd = contactToken.Where(c => !currentContacts.Any(o =>
                (o.SMCo == customerKey.SMCo && o.CustGroup == customerKey.CustGroup && o.Customer == customerKey.Customer) && 
                o.ContactSeq == c?.Value<int>("ContactSeq")));

            if(contactsToAdd != null && contactsToAdd.Any())
            {
                return AddContacts(customerKey, contactsToAdd, transaction);
            }

            // With nothing new, success comes back with null response items and errors, so callers
            // must not enumerate them.
            return (true, null, null);
        }

        private static void RemoveContacts(IEnumerable<CustomerContactKey> contacts, IDbTransaction transaction)
        {
            foreach(var contact in contacts)
            {
                // Each delete matches the full contact key; Dapper takes the parameters from
                // CustomerContactKey properties by name.
                transaction.Connection.Execute(@"DELETE FROM SMCustomerContact 
                    WHERE 
                        SMCo = @SMCo AND 
                        CustGroup = @CustGroup AND 
                        Customer = @Customer AND
                        ContactGroup = @ContactGroup AND 
                        ContactSeq = @ContactSeq", contact, transaction);
            }
        }
    }
}
