/*
 * Maps each Sage 100 Contractor AP invoice header onto a conformed AP invoice.
 * DefineObjectRelationship keys the invoice by its invoice number alone. It attaches the conformed
 * vendor and project through left joins on their service ids, and copies dates, amounts and text
 * with change comparison. Status, the amounts not taken from the source and the flags are written
 * as fixed values. An invoice whose vendor or job has no conformed row is still mapped, without
 * that id.
 */
using PriviNia.Core;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Partners.Sage100Contractor.Models;
using ApInvoice = PriviNia.Partners.Sage100Contractor.Models.ApInvoice;
using Vendor = PriviNia.Partners.Sage100Contractor.Models.Vendor;
using ConformedApInvoice = PriviNia.Core.ConformedDbModels.ApInvoice;
using ConformedVendor = PriviNia.Core.ConformedDbModels.Vendor;
using ConformedProject = PriviNia.Core.ConformedDbModels.Project;

namespace PriviNia.Partners.Sage100Contractor.SqlGenerators.Conformed
{
    public class ApInvoiceToConformedApInvoice : Sage100ContractorConformedRelationship<ApInvoice, ConformedApInvoice>
    {
        public ApInvoiceToConformedApInvoice(
            int serviceId,
            int organizationId,
            SyncOptions syncOptions,
            AccountDbContext conformedContext) : base(serviceId, organizationId, syncOptions, conformedContext)
        { }

        public override void DefineObjectRelationship()
        {
            // The invoice number is the only business-key field, so two source invoices that share
            // a number resolve to the same conformed key.
            SourceField(apInvoice => apInvoice.InvoiceNumber)
                .IsEqualTo(confInvoice => confInvoice.Number)
                .IsUsedInChangeCompare()
                .IsPartOfBusinessKey();

            // Left join on the vendor's service id, so an invoice with no matching vendor is kept.
            // This join has no organization condition.
            var vendors = LeftJoin<Vendor>().On<ApInvoice>(SourceTable, (vendor, apInvoiceLines) => vendor.ServiceDbId == apInvoiceLines.VendorSdbId);
            var conformedVendors = ConformedTableFor<ConformedVendor>(vendors);
            SourceField(conformedVendors, vendor => vendor.Id)
                .IsEqualTo(confInvoice => confInvoice.Vendor_Id)
                .IsUsedInChangeCompare();

            // Same pattern for the job, which supplies the conformed invoice's project.
            var jobs = LeftJoin<Job>().On<ApInvoice>(SourceTable, (job, src) => src.JobSdbId == job.ServiceDbId);
            var conformedJobs = ConformedTableFor<ConformedProject>(jobs);
            SourceField(conformedJobs, project => project.Id)
                .IsEqualTo(dest => dest.Project_Id)
                .IsUsedInChangeCompare();

            SourceField(apInvoice => apInvoice.InvoiceDate)
                .IsEqualTo(confInvoice => confInvoice.InvoiceDate)
                .IsUsedInChangeCompare();
            
            SourceField(apInvoice => apInvoice.DueDate)
                .IsEqualTo(confInvoice => confInvoice.DueDate)
                .IsUsedInChangeCompare();
            
            // DiscountDate is filled from InvoiceDate, so a change to the source invoice date
            // updates both conformed columns.
            SourceField(apInvoice => apInvoice.InvoiceDate)
                .IsEqualTo(confInvoice => confInvoice.DiscountDate)
                .IsUsedInChangeCompare();

            // Every synced invoice is written with Posted status.
            DestinationField(invoice => invoice.Status).TransformsDirectlyTo((int) InvoiceStatus.Posted);

            // Amount
            SourceField(apInvoice => apInvoice.InvoiceTotal)
                .IsEqualTo(sdbInvoice => sdbInvoice.Amount)
                .IsUsedInChangeCompare();
            SourceField(apInvoice => apInvoice.SubTotal)
                .IsEqualTo(sdbInvoice => sdbInvoice.SubtotalAmount)
                .IsUsedInChangeCompare();
            // A null Discount becomes 0.0, so the conformed amount is never null and a missing
            // discount compares equal to a stored zero.
            SourceField(apInvoice => apInvoice.Discount ?? 0.0m)
                .IsEqualTo(sdbInvoice => sdbInvoice.DiscountAmount)
                .IsUsedInChangeCompare();

            SourceField(apInvoice => apInvoice.Notes)
                .IsEqualTo(sdbInvoice => sdbInvoice.Memo)
                .IsUsedInChangeCompare();
            
            SourceField(apInvoice => apInvoice.Description)
                .IsEqualTo(sdbInvoice => sdbInvoice.Description)
                .IsUsedInChangeCompare();
            
            SourceField(apInvoice => apInvoice.EnteredDate)
                .IsEqualTo(sdbInvoice => sdbInvoice.EntryDate)
                .IsUsedInChangeCompare();

            // Not drawn from the source; every invoice gets zero for these amounts.
            DestinationField(invoice => invoice.MiscellaneousAmount).TransformsDirectlyTo(0);
            DestinationField(invoice => invoice.TaxAmount).TransformsDirectlyTo(0);
            DestinationField(invoice => invoice.ShippingAmount).TransformsDirectlyTo(0);

            // Every mapped invoice is written as not deleted and not virtual.
            DestinationField(invoice => invoice.Deleted).TransformsDirectlyTo(false);
            DestinationField(invoice => invoice.IsVirtual).TransformsDirectlyTo(false);
        }
    }
}
