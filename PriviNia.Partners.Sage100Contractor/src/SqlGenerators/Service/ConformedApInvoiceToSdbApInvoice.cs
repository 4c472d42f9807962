/*
 * Maps conformed accounts-payable invoices onto the accounting system's invoice rows by declaring
 * field pairs on the shared relationship base. DefineObjectRelationship joins each invoice to its
 * vendor and its project and turns both into service-side ids. It makes vendor plus invoice number
 * the business key and puts most other fields into change comparison.
 * DefineObjectRelationshipForInsertsOnly adds the balance seeding on top of the base insert-only
 * mappings.
 */
using System;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Partners.Sage100Contractor.Models;

namespace PriviNia.Partners.Sage100Contractor.SqlGenerators.Service
{
    public class ConformedApInvoiceToSdbApInvoice : Sage100ContractorServiceRelationship<Core.ConformedDbModels.ApInvoice, Models.ApInvoice>
    {
        public ConformedApInvoiceToSdbApInvoice(int serviceId, int organizationId, SyncOptions syncOptions) : base(serviceId, organizationId, syncOptions)
        {
        }

        /// <summary>
        /// The full amount seeds the balance of a new invoice, so the balance starts equal to the
        /// total; after that the accounting system keeps it as payments come in.
        /// </summary>
        public override void DefineObjectRelationshipForInsertsOnly()
        {
            // The base insert-only mappings are declared first, so the balance mapping is added to
            // them; overriding without this call would drop them.
            base.DefineObjectRelationshipForInsertsOnly();
            SourceField(apInvoice => apInvoice.Amount).IsEqualTo((sdbInvoice => sdbInvoice.InvoiceBalance));
        }

        public override void DefineObjectRelationship()
        {
            // This is an inner join filtered to the current organization, so an invoice whose
            // vendor is missing or belongs to another organization yields no joined row and gets
            // no VendorSdbId.
            var vendors = InnerJoin<Core.ConformedDbModels.Vendor>().On(SourceTable, (vendor, apInvoice) => (vendor.Id == apInvoice.Vendor_Id && vendor.Organization_Id == OrganizationId));
            var sdbVendors = SdbTableFor<Models.Vendor>(vendors);
            SourceField(sdbVendors, vendor => vendor.ServiceDbId).IsEqualTo(sdbInvoice => sdbInvoice.VendorSdbId).IsPartOfBusinessKey();
            // The vendor and the invoice number together form the business key here; two invoices
            // with the same number from the same vendor are treated as one record.
            SourceField((apInvoice) => apInvoice.Number ?? apInvoice.Number).IsEqualTo(sdbInvoice => sdbInvoice.InvoiceNumber).IsPartOfBusinessKey();
            // The dates, amounts and text fields from here on take part in change comparison, so a
            // difference in any of them marks an existing record as changed.
            SourceField((apInvoice) => apInvoice.InvoiceDate).IsEqualTo(sdbInvoice => sdbInvoice.InvoiceDate).IsUsedInChangeCompare();
            SourceField((apInvoice) => apInvoice.DueDate).IsEqualTo((sdbInvoice => sdbInvoice.DueDate)).IsUsedInChangeCompare();
            SourceField((apInvoice) => apInvoice.DiscountDate).IsEqualTo(sdbInvoice => sdbInvoice.DiscountDate).IsUsedInChangeCompare();
            // Status is a constant written on every row, not read from the source, and it is not
            // compared for changes.
            DestinationField(invoice => invoice.Status, false).TransformsDirectlyTo(1);
            SourceField(apInvoice => apInvoice.Amount).IsEqualTo((sdbInvoice => sdbInvoice.InvoiceTotal)).IsUsedInChangeCompare();
            SourceField((apInvoice) => apInvoice.SubtotalAmount).IsEqualTo((sdbInvoice => sdbInvoice.SubTotal)).IsUsedInChangeCompare();
            SourceField((apInvoice) => apInvoice.Memo).IsEqualTo(sdbInvoice => sdbInvoice.Notes).IsUsedInChangeCompare();
            // When Description is null the invoice number is used instead, so an invoice numbered
            // "INV-7" with no description is sent with Description "INV-7".
            SourceField(apInvoice => apInvoice.Description ?? apInvoice.Number).IsEqualTo((sdbInvoice => sdbInvoice.Description)).IsUsedInChangeCompare();
            SourceField(apInvoice => apInvoice.EntryDate).IsEqualTo(sdbInvoice => sdbInvoice.EnteredDate).IsUsedInChangeCompare();

            // Unlike the vendor join, this is a left join, so an invoice without a project still
            // maps and simply has no job id for JobSdbId.
            var jobs = LeftJoin<Core.ConformedDbModels.Project>().On(SourceTable, (proj, src) => (src.Project_Id == proj.Id && src.Organization_Id == OrganizationId));
            var sdbDestJob = SdbTableFor<Models.Job>(jobs);
            SourceField(sdbDestJob,job => job.ServiceDbId).IsEqualTo(dest => dest.JobSdbId);

            // Posting year and period come from the local clock when this definition runs, not
            // from the invoice dates; a run in the third month gives Period 3.
            DestinationField(apInvoice => apInvoice.PostingYear, false).TransformsDirectlyTo(DateTime.Now.Year);
            DestinationField(apInvoice => apInvoice.Period, false).TransformsDirectlyTo(DateTime.Now.Month);

            DestinationField(dest => dest.Download, false).TransformsDirectlyTo(true);
        }
    }
}
