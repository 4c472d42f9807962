/*
 * Maps each Sage 100 Contractor AP payment onto one conformed vendor payment line item. The line
 * is keyed by the conformed vendor payment row derived from the same source payment. It links to
 * the paid invoice's conformed row when one exists, and copies the payment's amounts and text with
 * change comparison. Payments whose OriginalConformedObjectId is set are left out.
 */
using PriviNia.Core;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Partners.Sage100Contractor.Models;
using SqlGenerator.FieldRelationships.Joins;
using ApInvoice = PriviNia.Partners.Sage100Contractor.Models.ApInvoice;
using ConformedApInvoice = PriviNia.Core.ConformedDbModels.ApInvoice;
using ConformedVendorPayment = PriviNia.Core.ConformedDbModels.VendorPayment;

namespace PriviNia.Partners.Sage100Contractor.SqlGenerators.Conformed
{
    public class ApPaymentLineItemToConformedVendorPaymentLineItem : Sage100ContractorConformedRelationship<ApPayment, VendorPaymentLineItem>
    {
        public ApPaymentLineItemToConformedVendorPaymentLineItem(
            int serviceId, 
            int organizationId, 
            SyncOptions syncOptions, 
            AccountDbContext conformedContext) : base(serviceId, organizationId, syncOptions, conformedContext)
        { }

        public override void DefineObjectRelationship()
        {
            // The payment is looked up from the same source row, so each source payment yields a
            // single line under its own conformed payment.
            var conformedPayment = ConformedTableFor<ConformedVendorPayment>(SourceTable);
            SourceField(conformedPayment, item => item.Id)
                .IsEqualTo(dest => dest.VendorPayment_Id)
                .IsUsedInChangeCompare()
                .IsPartOfBusinessKey();
            
            // Because this is an inner join, a payment whose invoice service id matches no source
            // invoice is dropped.
            var invoices = InnerJoin<ApInvoice>().On<ApPayment>(SourceTable, (apInvoice, apPayment) => apInvoice.ServiceDbId == apPayment.ApInvoiceSdbId);
            // The conformed invoice is joined left, so a payment whose invoice has no conformed
            // row is kept, without an invoice id.
            var conformedInvoices = ConformedTableFor<ConformedApInvoice>(invoices, JoinType.Left);

            SourceField(conformedInvoices, v => v.Id)
                .IsEqualTo(v => v.ApInvoice_Id)
                .IsUsedInChangeCompare();

            SourceField(src => src.Description)
                .IsEqualTo(dest => dest.Description)
                .IsUsedInChangeCompare();
            
            SourceField(src => src.DiscountTaken)
                .IsEqualTo(dest => dest.DiscountTaken)
                .IsUsedInChangeCompare();
            
            SourceField(src => src.CreditTaken)
                .IsEqualTo(dest => dest.CreditTaken)
                .IsUsedInChangeCompare();
            
            SourceField(src => src.Amount)
                .IsEqualTo(dest => dest.Amount)
                .IsUsedInChangeCompare();
            
            SourceField(src => src.TransactionNumber)
                .IsEqualTo(dest => dest.Number)
                .IsUsedInChangeCompare();

            // Every line is written as not deleted; removals are not carried over through this
            // mapping.
            DestinationField(invoice => invoice.Deleted).TransformsDirectlyTo(false);
            
            SourceWhere(s => s.OriginalConformedObjectId == null);
        }
    }
}
