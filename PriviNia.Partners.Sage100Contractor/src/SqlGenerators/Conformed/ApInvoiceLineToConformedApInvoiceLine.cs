/*
 * Maps each Sage 100 Contractor AP invoice line item onto a conformed AP invoice line for one
 * organization, using the join and field declarations of the shared base relationship.
 * DefineObjectRelationship first joins the line to its source invoice and then to that invoice's
 * conformed row. That row supplies the invoice id and the line's number, and the pair forms the
 * business key. It then resolves the ledger account through one of two left joins that exclude
 * each other, copies the descriptive and amount columns with change comparison, and fixes the
 * remaining destination columns to constants.
 */
using PriviNia.Core;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Partners.Sage100Contractor.Models;
using SqlGenerator;
using ApInvoice = PriviNia.Partners.Sage100Contractor.Models.ApInvoice;
using ConformedApInvoice = PriviNia.Core.ConformedDbModels.ApInvoice;

namespace PriviNia.Partners.Sage100Contractor.SqlGenerators.Conformed
{
    public class ApInvoiceLineToConformedApInvoiceLine : Sage100ContractorConformedRelationship<ApInvoiceLineItem, ApInvoiceLine>
    {
        public ApInvoiceLineToConformedApInvoiceLine(
            int serviceId,
            int organizationId,
            SyncOptions syncOptions,
            AccountDbContext conformedContext) : base(serviceId, organizationId, syncOptions, conformedContext)
        { }

        public override void DefineObjectRelationship()
        {
            // Because this is an inner join, a line item whose invoice is missing, or belongs to
            // another organization, yields no conformed line. The organization filter is applied
            // to the invoice side only.
            var invoices = InnerJoin<ApInvoice>().On<ApInvoiceLineItem>(SourceTable, (apInvoice, apInvoiceLine) => apInvoice.ServiceDbId == apInvoiceLine.ApInvoice_ServiceDbId && apInvoice.OrganizationId == OrganizationId);
            var conformedInvoices = ConformedTableFor<ConformedApInvoice>(invoices);
            
            SourceField<ConformedApInvoice>(conformedInvoices, apInvoice => apInvoice.Id)
                .IsEqualTo(sdbInvoiceLine => sdbInvoiceLine.Invoice_Id)
                .IsUsedInChangeCompare()
                .IsPartOfBusinessKey();
            
            // The number is the conformed invoice id, a hyphen and the source line number: invoice
            // id 57 with LineNum 3 gives "57-3". Numbers therefore stay distinct across invoices
            // even when line numbers repeat.
            SourceField<ConformedApInvoice, ApInvoiceLineItem>(conformedInvoices, SourceTable, (apInvoice, apInvoiceLine) => apInvoice.Id + "-" + apInvoiceLine.LineNum)
                .IsEqualTo(sdbInvoiceLine => sdbInvoiceLine.Number)
                .IsUsedInChangeCompare()
                .IsPartOfBusinessKey();
            
            // Handling Chart of Accounts 
            var subaccounts = LeftJoin<LedgerSubaccount>().On<ApInvoiceLineItem>(SourceTable, (subaccount, apInvoiceLine) => apInvoiceLine.Subaccount != null && subaccount.Id == apInvoiceLine.LedgerAccountRecnum + "-" + apInvoiceLine.Subaccount && subaccount.OrganizationId == OrganizationId);
            // The join above matches only lines that have a Subaccount. The lookup id is the
            // ledger record number, a hyphen and the subaccount, so LedgerAccountRecnum 4010 with
            // Subaccount "200" matches id "4010-200".
            var conformedSubAccounts = ConformedTableFor<ChartOfAccount>(subaccounts);
            var sdbSubaccount = SdbTableFor<LedgerSubaccount>(subaccounts);

            // This join matches only when Subaccount is null, comparing the record number as text
            // (4010 becomes "4010"). At most one of the two account joins can therefore match any
            // given line.
            var ledgerAccounts = LeftJoin<LedgerAccount>().On<ApInvoiceLineItem>(SourceTable, (account, apInvoiceLine) => apInvoiceLine.Subaccount == null && account.Id == apInvoiceLine.LedgerAccountRecnum.ToString() && account.OrganizationId == OrganizationId);
            var conformedLedgerAccounts = ConformedTableFor<ChartOfAccount>(ledgerAccounts);
            var sdbLedgerAccounts = SdbTableFor<LedgerAccount>(conformedLedgerAccounts);

            // Both conformed chart tables feed ChartOfAccount_Id. Since the joins exclude each
            // other, only the table for the line's own case has a matched row.
            SourceField<ChartOfAccount, ChartOfAccount>(conformedSubAccounts, conformedLedgerAccounts, (subAccountChart, ledgerChart) => subAccountChart.Id.ToString() ?? ledgerChart.Id.ToString())
                .IsEqualTo(sdbInvoiceLine => sdbInvoiceLine.ChartOfAccount_Id)
                .IsUsedInChangeCompare();

            SourceField(confInvoiceLine => confInvoiceLine.PartDescription)
                .IsEqualTo(sdbInvoiceLine => sdbInvoiceLine.Description)
                .IsUsedInChangeCompare();
            
            SourceField(confInvoiceLine => confInvoiceLine.Unit)
                .IsEqualTo(sdbInvoiceLine => sdbInvoiceLine.UnitOfMeasure)
                .IsUsedInChangeCompare();
            
            SourceField(confInvoiceLine => confInvoiceLine.LineNum)
                .IsEqualTo(sdbInvoiceLine => sdbInvoiceLine.LineNumber)
                .IsUsedInChangeCompare();

            SourceField(confInvoiceLine => confInvoiceLine.Quantity)
                .IsEqualTo(sdbInvoiceLine => sdbInvoiceLine.QuantityOrdered)
                .IsUsedInChangeCompare();

            SourceField(confInvoiceLine => confInvoiceLine.Total)
                .IsEqualTo(sdbInvoiceLine => sdbInvoiceLine.ExtendedPrice)
                .IsUsedInChangeCompare();

            SourceField(confInvoiceLine => confInvoiceLine.Price)
                .IsEqualTo(sdbInvoiceLine => sdbInvoiceLine.UnitPrice)
                .IsUsedInChangeCompare();

            // Every line is written with the Referenced pay type, whatever the source holds.
            DestinationField(invoice => invoice.PayType).TransformsDirectlyTo((int) InvoicePayType.Referenced);

            // These amounts and quantities are not read from the source, so each line is written
            // with zeros.
            DestinationField(invoice => invoice.DiscountAmount).TransformsDirectlyTo(0);
            DestinationField(invoice => invoice.MiscellaneousAmount).TransformsDirectlyTo(0);
            DestinationField(invoice => invoice.TaxAmount).TransformsDirectlyTo(0);
            DestinationField(invoice => invoice.QuantityShipped).TransformsDirectlyTo(0);
            DestinationField(invoice => invoice.QuantityBackordered).TransformsDirectlyTo(0);

            DestinationField(invoice => invoice.Deleted).TransformsDirectlyTo(false);
            DestinationField(invoice => invoice.IsVirtual).TransformsDirectlyTo(false);
        }
    }
}
