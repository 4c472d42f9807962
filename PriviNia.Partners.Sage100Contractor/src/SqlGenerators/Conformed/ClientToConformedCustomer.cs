/*
 * Maps Sage clients to conformed customers. Number, names, billing and shipping addresses, terms
 * and memo are copied field by field, and a left join resolves the salesperson to a conformed
 * employee Id. ObjectRef to Number is the only mapping marked as part of the business key. Every
 * mapping in the file feeds change comparison.
 */
using System;
using PriviNia.Core;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Partners.Sage100Contractor.Database;
using PriviNia.Partners.Sage100Contractor.Models;
using SqlGenerator;
using SqlGenerator.FieldRelationships.Joins;

using GS = System.Guid;
using GN = System.Nullable<System.Guid>;

namespace PriviNia.Partners.Sage100Contractor.SqlGenerators.Conformed
{
    // Clients To Customers
    public class ClientToConformedCustomer : Sage100ContractorConformedRelationship<Client, Customer>
    {
        public ClientToConformedCustomer(int serviceId, int organizationId, SyncOptions syncOptions, AccountDbContext conformedContext) 
            : base(serviceId, organizationId, syncOptions, conformedContext)
        {
        }

        public override void DefineObjectRelationship()
        {
            base.DefineObjectRelationship();

            // The business key uses the normal equality and case sensitivity settings.
            SourceField(a => a.ObjectRef).IsEqualTo(b => b.Number).IsUsedInChangeCompare()
                .IsPartOfBusinessKey(EqualitySetting.Normal, CaseSensitivitySetting.Normal);
            SourceField(a => a.ShortName).IsEqualTo(b => b.InternalName).IsUsedInChangeCompare();
            SourceField(a => a.Name).IsEqualTo(b => b.Name).IsUsedInChangeCompare();
            SourceField(a => a.BillingAddr1).IsEqualTo(b => b.BillingAddress1).IsUsedInChangeCompare();
            SourceField(a => a.BillingAddr2).IsEqualTo(b => b.BillingAddress2).IsUsedInChangeCompare();
            SourceField(a => a.BillingCity).IsEqualTo(b => b.BillingCity).IsUsedInChangeCompare();
            // The state is upper-cased in the source expression, so "ca" and "CA" are both stored
            // and compared as "CA". The shipping state is handled the same way.
            SourceField(a => a.BillingState.ToUpper()).IsEqualTo(b => b.BillingState).IsUsedInChangeCompare();
            SourceField(a => a.BillingPostalCode).IsEqualTo(b => b.BillingZip).IsUsedInChangeCompare();
            SourceField(a => a.ShippingAddr1).IsEqualTo(b => b.ShippingAddress1).IsUsedInChangeCompare();
            SourceField(a => a.ShippingAddr2).IsEqualTo(b => b.ShippingAddress2).IsUsedInChangeCompare();
            SourceField(a => a.ShippingCity).IsEqualTo(b => b.ShippingCity).IsUsedInChangeCompare();
            SourceField(a => a.ShippingState.ToUpper()).IsEqualTo(b => b.ShippingState).IsUsedInChangeCompare();
            SourceField(a => a.ShippingPostalCode).IsEqualTo(b => b.ShippingZip).IsUsedInChangeCompare();

            // Because not all Clients may have an assigned SalesRep, we Left Join.
            {
                // The employee is matched by the client's SalespersonRef_ServiceId plus
                // OrganizationId. A client with no rep finds no row and has no SalesRep_Id match,
                // instead of being dropped.
                var leftJoinEmployee = LeftJoin<Models.Employee>().On<Client>(SourceTable, (employee, clientSdb) => employee.ServiceDbId == clientSdb.SalespersonRef_ServiceId && employee.OrganizationId == clientSdb.OrganizationId);
                var conformedEmployee = ConformedTableFor<Core.ConformedDbModels.Employee>(leftJoinEmployee);
                SourceField(conformedEmployee, a => a.Id).IsEqualTo(b => b.SalesRep_Id).IsUsedInChangeCompare();
            }

            // DueTerm is stored as PaymentTerms and Memo as Notes.
            SourceField(a => a.DueTerm).IsEqualTo(b => b.PaymentTerms).IsUsedInChangeCompare();
            SourceField(a => a.Memo).IsEqualTo(b => b.Notes).IsUsedInChangeCompare();
        }
    }
}
