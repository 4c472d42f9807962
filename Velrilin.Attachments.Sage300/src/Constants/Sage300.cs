/*
 * Holds fixed strings for a Sage 300 integration: relative action and data object paths under
 * "sage300/ap/1" and "sage300/jc/1", sync paths under "ap/1/data", identifier keys and two type
 * labels. Every member is a public const, so its value is compiled into callers, and changing one
 * means rebuilding those callers.
 */
namespace Velrilin.Attachments.Sage300.Constants
{
    public class Sage300
    {
        // Action Urls
        public const string InvoiceBatch_Add_ActionUrl = "sage300/ap/1/invoice_batches/add";
        /// <summary>
        /// Action paths name an operation on a data object, so they extend the matching data object
        /// paths below with a final segment.
        /// </summary>
        public const string Invoice_AddAttachments_ActionUrl = "sage300/ap/1/invoices/add_attachments";

        // Data Object Identifiers
        public const string InvoiceBatchDataObjectIdKey = "batch";
        /// <summary>
        /// These keys match the prefixes that AccountsPayableService builds into its cache keys,
        /// "batch/..." and "invoice/...".
        /// </summary>
        public const string InvoiceDataObjectIdKey = "invoice";

        // Data objectUrls
        public const string AccountingPeriodDataObjectUrl = "sage300/ap/1/accounting_periods";
        public const string InvoiceBatchDataObjectUrl = "sage300/ap/1/invoice_batches";
        public const string DistributionsInvoiceLineItemDataObjectUrl = "sage300/ap/1/distribution_invoice_line_items";
        public const string PaymentLineItemDataObjectUrl = "sage300/ap/1/payment_line_items";
        public const string PaymentDataObjectUrl = "sage300/ap/1/payments";
        public const string InvoiceDataObjectUrl = "sage300/ap/1/invoices";
        public const string VendorCustomFieldsDataObjectUrl = "sage300/ap/1/vendor_custom_fields";
        public const string VendorDataObjectUrl = "sage300/ap/1/vendors";
        /// <summary>
        /// Job cost paths use the "jc" module segment instead of "ap"; all paths here share version
        /// "1".
        /// </summary>
        public const string CommitmentDataObjectUrl = "sage300/jc/1/commitments";
        public const string CommitmentHeaderDataObjectUrl = "sage300/jc/1/commitments_headers";
        public const string CostCodeDataObjectUrl = "sage300/jc/1/cost_codes";
        public const string ExtrasSubJobDataObjectUrl = "sage300/jc/1/extras_sub_jobs";
        public const string JobDataObjectUrl = "sage300/jc/1/jobs";
        public const string StandardCostCodesDataObjectUrl = "sage300/jc/1/standard_cost_codes";

        // SyncUrls
        public const string InvoiceBatchDataObjectSync = "ap/1/data/invoice_batches";
        /// <summary>
        /// These sync paths equal the literal keys that AccountsPayableService.CreateCacheChanges
        /// uses for its dictionary, so a change to either must be matched in the other.
        /// </summary>
        public const string InvoiceDataObjectSync = "ap/1/data/invoices";

        // Misc.
        public const string PurchaseOrderType = "Purchase order";
        public const string SubcontractsType = "Subcontract";

    }
}
