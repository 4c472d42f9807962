/*
 * Maps each conformed Customer to a destination Models.Customer after the base definition runs.
 * Street, state and zip come from the address left-joined through BillingAddress_Id. Name, email,
 * phone, fax and contact name come from the customer row itself. All of these are compared for
 * change detection, while the trimmed customer Number serves as the business key and is stored as
 * Code.
 */
using System;
using System.Linq;
using PriviNia.Core;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Partners.SeltaZa.Models;
using Customer = PriviNia.Core.ConformedDbModels.Customer;

namespace PriviNia.Partners.SeltaZa.SqlGenerators.Service
{
    public class ConformedCustomerToSdbCustomer : SeltaZaServiceRelationshipBase<Core.ConformedDbModels.Customer, Models.Customer>
    {
        public ConformedCustomerToSdbCustomer(int serviceId, int organizationId, SyncOptions options, AccountDbContext confContext = null) 
            : base(serviceId, organizationId, options, confContext)
        {
        }

        public override void DefineObjectRelationship()
        {
            base.DefineObjectRelationship();

            // Conformed tables
            var conformedAddress = LeftJoin<Address>().On<Customer>(SourceTable, (add, src) => add.Id == src.BillingAddress_Id);

            // Mappings
            SourceField(
                conformedAddress,
                c => c.Address1
                )
                .IsEqualTo(b => b.Address1)
                .IsUsedInChangeCompare();
            SourceField(
                conformedAddress,
                c => c.Address2
                )
               .IsEqualTo(b => b.Address2)
               .IsUsedInChangeCompare();
            SourceField(
                conformedAddress,
                c => c.State
                )
              .IsEqualTo(b => b.State)
              .IsUsedInChangeCompare();
            // The conformed Zip lands in ZipCode. Like the other address fields, it is read
            // through conformedAddress, not the customer row.
            SourceField(
                conformedAddress,
                c => c.Zip
                )
              .IsEqualTo(b => b.ZipCode)
              .IsUsedInChangeCompare();
            // Unlike the address fields, these values come straight from the source customer, so
            // they need no join.
            SourceField(
                    s => s.Name)
                .IsEqualTo(v => v.Name)
                .IsUsedInChangeCompare();
            SourceField(
                    s => s.Email)
                .IsEqualTo(v => v.CustomerEmail)
                .IsUsedInChangeCompare();
            SourceField(
                    s => s.Phone)
                .IsEqualTo(v => v.Phone)
                .IsUsedInChangeCompare();
            SourceField(
                    s => s.Fax)
                .IsEqualTo(v => v.FaxPhone)
                .IsUsedInChangeCompare();
            // Trimming makes the key ignore surrounding spaces. A Number of " C100 " and one of
            // "C100" both produce Code "C100" and match the same destination customer.
            SourceField(
                    s => s.Number.Trim())
                .IsEqualTo(t => t.Code)
                .IsPartOfBusinessKey();
            SourceField(
                    s => s.ContactName)
                .IsEqualTo(t => t.Contact1)
                .IsUsedInChangeCompare();
        }
    }
}
