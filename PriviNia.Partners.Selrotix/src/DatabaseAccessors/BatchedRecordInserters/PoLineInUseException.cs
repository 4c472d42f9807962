using System;
using PriviNia.Partners.Selrotix.Models;

namespace PriviNia.Partners.Selrotix.DatabaseAccessors.BatchedRecordInserters
{
    /// <summary>
    /// Raised when a purchase-order line on an invoice is held by another invoice. It carries the
    /// invoice and the line so the caller can report which one was blocked.
    /// </summary>
    public class PoLineInUseException : Exception
    {
        /// <summary>
        /// The download exception text
        /// </summary>
        public const string DownloadExceptionText = "A PO Line on this invoice is open by another invoice";

        /// <summary>
        /// Gets or sets the invoice.
        /// </summary>
        /// <value>The invoice.</value>
        public ApInvoiceVp Invoice { get; set; }

        /// <summary>
        /// Gets or sets the invoice line.
        /// </summary>
        /// <value>The invoice line.</value>
        public ApInvoiceLineVp InvoiceLine { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="PoLineInUseException"/> class.
        /// </summary>
        /// <param name="invoice">The invoice.</param>
        /// <param name="invoiceLine">The invoice line.</param>
        public PoLineInUseException(ApInvoiceVp invoice, ApInvoiceLineVp invoiceLine)
        {
            Invoice = invoice;
            InvoiceLine = invoiceLine;
        }
    }
}
