using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using GnetLogger;
using PriviNia.Partners.Selrotix.Models;

namespace PriviNia.Partners.Selrotix.DownloadValidators
{
    /// <summary>
    /// This class is for pre-validating AP Invoices
    /// </summary>
    public class ApInvoicePreValidator
    {
        public ILogger Log { get; }

        public ApInvoicePreValidator(ILogger log)
        {
            Log = log;
        }

        /// <summary>
        /// This function is used to validate required fields and data types based on required options in the header and line item classes for an invoice
        /// </summary>
        public (List<ApInvoiceVp> CanBeDownloaded, List<ApInvoiceVp> PartialFail, List<ApInvoiceVp> FailValidation) ValidateInvoices(IEnumerable<ApInvoiceVp> invoices)
        {
            // Every invoice lands in exactly one of the three lists.
            var canBeDownloaded = new List<ApInvoiceVp>();
            var partialFail = new List<ApInvoiceVp>();
            var failValidation = new List<ApInvoiceVp>();
            // Loop through every item that we need to validate
            foreach (var invoice in invoices)
            {
                // Validate the invoice header and verify that required fields have a value
                var headerSuccessfulValidation = HeaderDataTypesAndFormattingAreValid(invoice);

                // An invoice without lines always fails outright, even with a valid header; this
                // check throws if ApInvoiceLines is null.
                if (!invoice.ApInvoiceLines.Any())
                {
                    failValidation.Add(invoice);
                    continue;
                }
                var detailSuccessfulValidation = true;
                // Loop through the detail lines, validating each one for the proper data types in their fields.
                foreach (var lineItem in invoice.ApInvoiceLines)
                {
                    // Even one failure here should prevent the entire record form being downloaded
                    var lineItemSuccessfulValidation = LineItemDataValuesAreValid(lineItem);
                    // Set the combination of the line items to be validated to ensure all of the line items are valid vs just the last one validated
                    detailSuccessfulValidation = detailSuccessfulValidation ? lineItemSuccessfulValidation : detailSuccessfulValidation;
                }

                // If the header and all line items for the record are valid, add it to the list of canBeDownloaded
                if (headerSuccessfulValidation && detailSuccessfulValidation)
                {
                    canBeDownloaded.Add(invoice);
                }
                else if (headerSuccessfulValidation)
                {
                    partialFail.Add(invoice);
                }
                else
                {
                    failValidation.Add(invoice);
                    // DownloadErrorMessage starts with a newline for field errors, so it runs on
                    // after the invoice number.
                    Log.Warn($@"The following data type and format errors were found in invoice {invoice.InvoiceNumber}{invoice.DownloadErrorMessage}.");
                }
            }
            return (canBeDownloaded, partialFail, failValidation);
        }

        private bool HeaderDataTypesAndFormattingAreValid(ApInvoiceVp invoice)
        {
            var errorMessageBuilder = new StringBuilder();
            // An unset DateTime is MinValue, so this catches a date that was never filled in.
            if (invoice.InvoiceDate == DateTime.MinValue)
                errorMessageBuilder.Append($"{Environment.NewLine}InvoiceDate must be greater than {DateTime.MinValue:MM/dd/yyyy}.");
            if (string.IsNullOrEmpty(invoice.InvoiceNumber?.Trim()))
                errorMessageBuilder.Append($"{Environment.NewLine}InvoiceNumber cannot be empty.");
            if (invoice.Vendor == null || !invoice.Vendor.KeyId.HasValue)
                errorMessageBuilder.Append($"ApInvoice cannot be downloaded - vendor has not been downloaded to Viewpoint.");
            // Messages accumulate so every header problem is reported together.
            if (errorMessageBuilder.Length > 0)
            {
                invoice.DownloadErrorMessage = errorMessageBuilder.ToString();
                return false;
            }
            return true;
        }

        private bool LineItemDataValuesAreValid(ApInvoiceLineVp lineItem)
        {
            // make sure items are entered in for the different types of line items
            var result = true;
            // Each line type needs its own set of references; unknown types pass unchecked.
            switch (lineItem.LineType)
            {
                case 1:
                    result = lineItem.JCCo.HasValue && lineItem.Job != null && !string.IsNullOrWhiteSpace(lineItem.PhaseCode);
                    break;
                case 2:
                    result = lineItem.INCo.HasValue && !string.IsNullOrWhiteSpace(lineItem.Loc) && !string.IsNullOrWhiteSpace(lineItem.Material);
                    break;
                case 3:
                    result = lineItem.GLCo.HasValue && !string.IsNullOrWhiteSpace(lineItem.GlAccount);
                    break;
                case 4:
                    result = lineItem.EMCo.HasValue && !string.IsNullOrWhiteSpace(lineItem.Equip) &&
                             !string.IsNullOrWhiteSpace(lineItem.CostCode) && lineItem.EMCType.HasValue;
                    break;
                case 5:
                    result = lineItem.EMCo.HasValue && !string.IsNullOrWhiteSpace(lineItem.WO) && lineItem.WOItem.HasValue;
                    break;
                case 6:
                    result = !string.IsNullOrWhiteSpace(lineItem.Po) && lineItem.PoItem.HasValue;
                    break;
                case 7:
                    result = lineItem.JCCo.HasValue && !string.IsNullOrWhiteSpace(lineItem.Sl) && lineItem.SlItem.HasValue;
                    break;
                case 8:
                    result = lineItem.SMCo.HasValue && lineItem.SMWorkOrder.HasValue && lineItem.Scope.HasValue;
                    break;
                default:
                    break;
            }
            return result;
        }
    }
}
