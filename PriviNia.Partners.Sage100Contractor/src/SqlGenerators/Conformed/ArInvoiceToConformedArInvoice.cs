/*
 * Maps Sage 100 Contractor AR invoices of type "1" onto conformed AR invoices, using the invoice
 * number as business key. The customer is found by walking invoice to job to client and then to
 * the conformed customer. Amounts treat a null as zero, and the balance due is derived from them.
 * Rows of type "2" from the same source table go to the credit memo mapping instead.
 */
using System;
using PriviNia.Core;
using PriviNia.Core.ConfigModels.Synchronizer;
using ConformedDbModels = PriviNia.Core.ConformedDbModels;
using PriviNia.Partners.Sage100Contractor.Models;

namespace PriviNia.Partners.Sage100Contractor.SqlGenerators.Conformed
{
    public class ARInvoiceToConformedArInvoice : Sage100ContractorConformedRelationship<ArInvoice, ConformedDbModels.ArInvoice>
    {
        public ARInvoiceToConformedArInvoice(int serviceId, int organizationId, SyncOptions syncOptions, AccountDbContext conformedContext) : base(serviceId, organizationId, syncOptions, conformedContext)
        {
        }

        public override void DefineObjectRelationship()
        {
            base.DefineObjectRelationship();
            SourceField(sdbInvoice => sdbInvoice.InvoiceNumber).IsEqualTo(arInvoice => arInvoice.Number).IsUsedInChangeCompare().IsPartOfBusinessKey();
            // Left joins keep invoices that have no job or no matching client rather than dropping
            // them. The credit memo mapping uses inner joins for the same path.
            var jobJoin = LeftJoin<Job>().On<ArInvoice>(SourceTable, (job, arInvoice) => job.ServiceDbId == arInvoice.JobSdbId);
            // The client is matched by ObjectRef against the job's ClientRef and limited to the
            // current organization.
            var invRelation = LeftJoin<Client>().On<Job>(jobJoin, (client, job) => client.ObjectRef == job.ClientRef && client.OrganizationId == OrganizationId);
            var customerTable = ConformedTableFor<ConformedDbModels.Customer>(invRelation);
            SourceField(customerTable, confCustomer => confCustomer.Id).IsEqualTo(confArinvoice => confArinvoice.Customer_Id).IsUsedInChangeCompare();
            SourceField(sdbInvoice => sdbInvoice.InvoiceDate).IsEqualTo(arInvoice => arInvoice.InvoiceDate).IsUsedInChangeCompare();
            SourceField(sdbInvoice => sdbInvoice.EntryDate).IsEqualTo(arInvoice => arInvoice.EntryDate).IsUsedInChangeCompare();
            SourceField(sdbInvoice => sdbInvoice.Desc).IsEqualTo(arInvoice => arInvoice.Description).IsUsedInChangeCompare();
            SourceField(sdbInvoice => sdbInvoice.Memo).IsEqualTo(arInvoice => arInvoice.Memo).IsUsedInChangeCompare();
            SourceField(sdbInvoice => ((sdbInvoice.InvoiceTotal) ?? (decimal)0)).IsEqualTo(arInvoice => arInvoice.Amount).IsUsedInChangeCompare();
            SourceField(sdbInvoice => ((sdbInvoice.PaidTotal) ?? (decimal)0)).IsEqualTo(arInvoice => arInvoice.AmountPaid).IsUsedInChangeCompare();
            // The balance is total minus paid, each defaulting to zero. For example, a total of
            // 1000 with paid 250 gives 750, and a total of 1000 with a null paid gives 1000.
            SourceField(sdbInvoice => (((sdbInvoice.InvoiceTotal)??(decimal) 0)-((sdbInvoice.PaidTotal)??(decimal) 0))).IsEqualTo(arInvoice => arInvoice.BalanceDue).IsUsedInChangeCompare();
            SourceField(sdbInvoice => sdbInvoice.DueDate).IsEqualTo(arInvoice => arInvoice.DueDate).IsUsedInChangeCompare();
            SourceField(sdbInvoice => sdbInvoice.DiscountDate).IsEqualTo(arInvoice => arInvoice.DiscountDate).IsUsedInChangeCompare();
            // The type is trimmed before comparing, so padding around "1" still matches.
            SourceWhere(x => x.InvoiceType.Trim() == "1");
        }

        /// <summary>
        /// On this path, IsVirtual is fixed at false and the other five columns are fixed at zero.
        /// </summary>
        public override void DefineObjectRelationshipForInsertsOnly()
        {
            //These columns are controlled by the main ArInvoice sync
            DestinationField(d => d.DiscountAmount).TransformsDirectlyTo(0);
            DestinationField(d => d.IsVirtual).TransformsDirectlyTo(false);
            DestinationField(d => d.MiscellaneousAmount).TransformsDirectlyTo(0);
            DestinationField(d => d.ShippingAmount).TransformsDirectlyTo(0);
            DestinationField(d => d.SubtotalAmount).TransformsDirectlyTo(0);
            DestinationField(d => d.TaxAmount).TransformsDirectlyTo(0);
        }
    }
}
