/*
 * Holds the string constants the AR module uses for its cache and action endpoints, along with
 * form, table and source names. Each nested class names one object. ObjectCacheEndpoint is ApiRoot
 * plus the object name and CacheChanges is CacheChangesRoot plus the same name; batches, for
 * example, gives vista/ar/2/batches and ar/2/data/batches. Objects with an Action class get
 * endpoints that extend the object's cache endpoint.
 */
namespace Velrilin.Attachments.Vista.ar.v2
{
    public static class Constants
    {
        //	Global Constants
        public const string ApiRoot = "vista/ar/2";
        /// <summary>
        /// Both names are ApiRoot followed by a role suffix, but they are written out as literals,
        /// so changing ApiRoot means editing every string here by hand.
        /// </summary>
        public const string CacheWriterName = "vista/ar/2 Cache Writer";
        public const string ActionProcessorName = "vista/ar/2 Action Processor";
        /// <summary>
        /// Differs from ApiRoot: the leading vista segment is dropped and /data is appended.
        /// </summary>
        public const string CacheChangesRoot = "ar/2/data";

        //	URL Constants
        public static class batch_entries
        {
            public const string ObjectCacheEndpoint = "vista/ar/2/batch_entries";
            public const string CacheChanges = "ar/2/data/batch_entries";
            /// <summary>
            /// batches.TableName holds the same value, so both objects refer to one table name.
            /// </summary>
            public const string TableName = "ARBH";

            public static class Action
            {
                /// <summary>
                /// Each add action has its own V2 endpoint constant. The non-contract V2 path uses
                /// the segment add_noncntrct_inv_v2, not add_non-contract_inv with a suffix, so
                /// neither path can be built by appending _v2.
                /// </summary>
                public const string AddContractInvoice = "vista/ar/2/batch_entries/add_contract_inv";
                public const string AddContractInvoiceV2 = "vista/ar/2/batch_entries/add_contract_inv_v2";
                public const string AddNonContractInvoice = "vista/ar/2/batch_entries/add_non-contract_inv";
                public const string AddNonContractInvoiceV2 = "vista/ar/2/batch_entries/add_noncntrct_inv_v2";
                public const string AddReceiptEndpoint = "vista/ar/2/batch_entries/add_receipt";
                public const string Remove = "vista/ar/2/batch_entries/remove";

                /// <summary>
                /// These five are form names, not paths, kept in the Action class beside the
                /// endpoints.
                /// </summary>
                public const string ARInvoiceForm = "ARInvoiceEntry";
                public const string ARInvoiceLineForm = "ARInvoiceEntryLines";
                public const string ARInvoiceMiscDistributionsForm = "ARMiscDist";
                public const string ARCashReceiptsForm = "ARCashReceipts";
                public const string ARPmtOnAcctForm = "ARPmtOnAcct";
                /// <summary>
                /// Invoice attachments and receipt attachments have separate endpoints under
                /// batch_entries.
                /// </summary>
                public const string AddInvoiceAttachmentEndpoint = "vista/ar/2/batch_entries/add_invoice_attach";
                public const string AddReceiptAttachmentEndpoint = "vista/ar/2/batch_entries/add_receipt_attach";

                public const string AddCreditMemo = "vista/ar/2/batch_entries/add_credit_memo";
                public const string AddAdjustEndpoint = "vista/ar/2/batch_entries/add_adjustment"; 
            }
        }

        public static class batch_entry_lines
        {
            public const string ObjectCacheEndpoint = "vista/ar/2/batch_entry_lines";
            public const string CacheChanges = "ar/2/data/batch_entry_lines";
        }

        public static class batches
        {
            public const string ObjectCacheEndpoint = "vista/ar/2/batches";
            public const string CacheChanges = "ar/2/data/batches";
            /// <summary>
            /// Source, TableName and Mod are plain identifiers, not paths.
            /// </summary>
            public const string Source = "AR Invoice";
            public const string TableName = "ARBH";
            public const string Mod = "AR";
            public static class Action
            {
                public const string AddInvoiceBatchEndpoint = "vista/ar/2/batches/add_invoice";
                public const string UpsertInvoiceBatchEndpoint = "vista/ar/2/batches/upsert_invoice";
                public const string AddReceiptBatchEndpoint = "vista/ar/2/batches/add_receipt";
                public const string UpsertReceiptBatchEndpoint = "vista/ar/2/batches/upsert_receipt";
                /// <summary>
                /// Post targets post_invoice; no receipt posting constant is declared here.
                /// </summary>
                public const string Post = "vista/ar/2/batches/post_invoice";
            }
        }

        /// <summary>
        /// Most objects from here on declare only the cache endpoint and the cache-changes path;
        /// customers is the exception, with add and change actions.
        /// </summary>
        public static class company_parameters
        {
            public const string ObjectCacheEndpoint = "vista/ar/2/company_parameters";
            public const string CacheChanges = "ar/2/data/company_parameters";
        }

        public static class credit_notes
        {
            public const string ObjectCacheEndpoint = "vista/ar/2/credit_notes";
            public const string CacheChanges = "ar/2/data/credit_notes";
        }

        public static class customers {
            public const string ObjectCacheEndpoint = "vista/ar/2/customers";
            public const string CacheChanges = "ar/2/data/customers";

            public static class Action
            {
                public const string AddCustomerEndpoint = "vista/ar/2/customers/add";
                public const string ChangeCustomerEndpoint = "vista/ar/2/customers/change";
            }
        }

        public static class distribution_codes
        {
            public const string ObjectCacheEndpoint = "vista/ar/2/distribution_codes";
            public const string CacheChanges = "ar/2/data/distribution_codes";
        }

        public static class receivable_types
        {
            public const string ObjectCacheEndpoint = "vista/ar/2/receivable_types";
            public const string CacheChanges = "ar/2/data/receivable_types";
        }

        public static class transaction_lines
        {
            public const string ObjectCacheEndpoint = "vista/ar/2/transaction_lines";
            public const string CacheChanges = "ar/2/data/transaction_lines";
        }

        public static class transactions
        {
            public const string ObjectCacheEndpoint = "vista/ar/2/transactions";
            public const string CacheChanges = "ar/2/data/transactions";
        }
    }       
}
