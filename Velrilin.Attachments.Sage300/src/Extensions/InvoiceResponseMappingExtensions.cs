/*
 * Maps Sage 300 invoice responses into batch-add invoice results, copying the ID and vendor,
 * reducing the status text to Succeeded or Failed, and attaching one error only to failures.
 */
using System.Collections.Generic;
using System.Linq;
using PriviNia.Partners.Sage300Cre.XmlMessagingApi.ApMessagingModels;
using Velrilin.Attachments.Sage300.SystemInterfaces.ap._1.invoice_batches.add;
using Velrilin.SystemInterface.Sage300.ap.v1.data;

namespace Velrilin.Attachments.Sage300.Extensions
{
    public static class InvoiceResponseMappingExtensions
    {
        public static List<AddInvoiceBatchInvoice> ToInvoiceBatchCreateInvoiceResponses(this IEnumerable<InvoiceResponse> source)
        {
            // Output keeps the input order, one result per response.
            return source.Select(ToInvoiceBatchCreateInvoiceResponse).ToList();
        }

        private static AddInvoiceBatchInvoice ToInvoiceBatchCreateInvoiceResponse(this InvoiceResponse source)
        {
            // Only "Succeeded", matched ignoring case, counts as success: "SUCCEEDED" gives
            // Succeeded, while "Pending", an empty string or null all give Failed.
            var invoiceResult = new AddInvoiceBatchInvoice
            {
                Invoice = source.ID,
                Vendor = source.Vendor,
                Status = string.Equals(source.Status, "Succeeded", System.StringComparison.InvariantCultureIgnoreCase)
                    ? Sage300InvoiceStatus.Succeeded
                    : Sage300InvoiceStatus.Failed
            };

            // A failure gets exactly one error with an empty Target and the response's
            // ErrorMessage; a success keeps Errors null rather than an empty list.
            invoiceResult.Errors = invoiceResult.Status != Sage300InvoiceStatus.Failed
                ? null
                : new List<AddInvoiceBatchInvoiceError>
                {
                    new AddInvoiceBatchInvoiceError
                    {
                        Target = string.Empty,
                        Error = source.ErrorMessage
                    }
                };

            return invoiceResult;
        }
    }
}
