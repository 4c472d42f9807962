/*
 * Contract for building an AP invoice line from its transaction entry inside the caller's SQL
 * connection and transaction, and for listing the line item's field names.
 */
using Velrilin.Attachments.Vista.ActionProcessor.Model;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace Velrilin.Attachments.Vista.ActionProcessor.ActionProcessorHandlers.ApTransactionEntryActionHandler.LineItemTypes
{
    public interface IInvoiceLineItem
    {
        Model.Invoiceline GetInvoiceLineItem(ApTransactionEntry apInvoice, Model.Invoiceline apInvoiceline, SqlConnection conn, SqlTransaction trans);
        List<string> LineItemFields { get; }
    }
}
