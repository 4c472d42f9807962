/*
 * Maps Sage 100 Contractor AR invoice rows of type "2" onto conformed credit memos. This is the
 * same source table the invoice mapping reads for type "1". The memo number comes from ObjectID.
 * The customer is resolved through job and client, and descriptive and total fields are copied
 * across. Two conformed amounts are fixed at zero.
 */
using System;
using PriviNia.Core;
using PriviNia.Core.ConfigModels.Synchronizer;
using ConformedDbModels = PriviNia.Core.ConformedDbModels;
using PriviNia.Partners.Sage100Contractor.Models;

namespace PriviNia.Partners.Sage100Contractor.SqlGenerators.Conformed
{
    public class ArInvoiceToConformedCreditMemo : Sage100ContractorConformedRelationship<ArInvoice, ConformedDbModels.CreditMemo>
    {
        public ArInvoiceToConformedCreditMemo(int serviceId, int organizationId, SyncOptions syncOptions, AccountDbContext conformedContext) : base(serviceId, organizationId, syncOptions, conformedContext)
        {
        }

        public override void DefineObjectRelationship()
        {
            base.DefineObjectRelationship();

            // The business key here is ObjectID, unlike the invoice mapping, which keys on
            // InvoiceNumber.
            SourceField(sdbInvoice => sdbInvoice.ObjectID).IsEqualTo(arCreditmemo => arCreditmemo.Number).IsUsedInChangeCompare().IsPartOfBusinessKey();

            // Inner joins: a credit memo whose job, or whose client within this organization, is
            // missing is excluded from the result.
            var jobJoin = InnerJoin<Job>().On<ArInvoice>(SourceTable, (job, arInvoice) => job.ServiceDbId == arInvoice.JobSdbId);


            var invRelation = InnerJoin<Client>().On<Job>(jobJoin, (client, job) => client.ObjectRef == job.ClientRef && client.OrganizationId == OrganizationId);
            var customerTable = ConformedTableFor<ConformedDbModels.Customer>(invRelation);
            SourceField(customerTable, confCustomer => confCustomer.Id).IsEqualTo(confCreditmemo => confCreditmemo.Customer_Id).IsUsedInChangeCompare();

            SourceField(sdbInvoice => sdbInvoice.Desc).IsEqualTo(arCreditmemo => arCreditmemo.Description).IsUsedInChangeCompare();
            SourceField(sdbInvoice => sdbInvoice.Memo).IsEqualTo(arCreditmemo => arCreditmemo.Note).IsUsedInChangeCompare();

            // InvoiceTotal is passed as is, with no zero default as in the invoice mapping.
            SourceField(sdbInvoice => sdbInvoice.InvoiceTotal).IsEqualTo(arCreditmemo => arCreditmemo.TotalAmount).IsUsedInChangeCompare();
            SourceField(sdbInvoice => sdbInvoice.InvoiceDate).IsEqualTo(arCreditmemo => arCreditmemo.CreditMemoDate).IsUsedInChangeCompare();

            // These two columns are set to zero in DefineObjectRelationship itself rather than in
            // an insert-only method.
            DestinationField(d => d.SubTotalAmount).TransformsDirectlyTo(0);
            DestinationField(d => d.TotalTax).TransformsDirectlyTo(0);

            SourceWhere(x => x.InvoiceType.Trim() == "2");
        }


    }
}
