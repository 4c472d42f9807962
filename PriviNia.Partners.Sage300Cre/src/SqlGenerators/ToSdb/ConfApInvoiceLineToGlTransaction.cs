/*
 * Maps virtual AP invoice lines to GL transactions in the Sage database. Each line whose IsVirtual
 * is true is joined to its parent invoice, whose date and amount fill the transaction, and
 * Download is fed a constant rather than a source column.
 */
using PriviNia.Partners.Sage300Cre.Models.GlMessaging;
using System.Data.Entity;
using PriviNia.Core;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.SqlGenerator;
using Newtonsoft.Json;

namespace PriviNia.Partners.Sage300Cre.SqlGenerators.ToSdb
{
    public class ConfApInvoiceLineToGlTransaction : ConformedToSdbRelationship<ApInvoiceLine, GlTransaction>
    {
        /// <summary>
        /// Each instance creates its own new Sage300CreContext for the destination side.
        /// </summary>
        public ConfApInvoiceLineToGlTransaction(int serviceId, int organizationId, SyncOptions syncOptions, AccountDbContext conformedContext = null) : base(serviceId, organizationId, syncOptions, new Sage300CreContext(), conformedContext)
        {
            

        }

        public override void DefineObjectRelationship()
        {
            SourceWhere(apInvoice => apInvoice.IsVirtual == true);

            DestinationField(transaction => transaction.Download, false).TransformsDirectlyTo(true);


            // Amount below comes from this joined invoice, not from the line, so two lines of one
            // invoice both carry the full invoice amount.
            var joinApInvoice = LeftJoin<ApInvoice>().On<ApInvoiceLine>(SourceTable, (apInvoice, apInvoiceLine) => apInvoice.Id == apInvoiceLine.Invoice_Id);

            SourceField<ApInvoice>(joinApInvoice, invoice => invoice.InvoiceDate).IsEqualTo(destTable => destTable.AccountingDate);

            SourceField(joinApInvoice, invoice => invoice.Amount).IsEqualTo(destTable => destTable.Amount).IsUsedInChangeCompare();
        }
    }
}
