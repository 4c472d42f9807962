/*
 * Runs queued Vista AR v2 write actions by pairing each object pointer with a handler type and an
 * on/off flag read from ActionProcessorConfig. The constructor first builds a
 * QueuedActionHandlerConfig for every pointer, taking ProcessQueuedEvent from the matching Enable_
 * flag. It then registers each handler against its pointer through the base
 * QueuedActionHandlerApiServiceV2. All routing is fixed at construction, so changing a flag takes
 * effect only when a new instance is built. Customers are registered first, then invoice batches
 * and entries, then receipts, removal, credit memos, adjustments and posting.
 */
using System.Threading;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.ServiceConfigSchema.Attributes;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Vista.ar.v2.batch_entries.add_adjust;
using Velrilin.Attachments.Vista.ar.v2.batch_entries.add_contract_inv;
using Velrilin.Attachments.Vista.ar.v2.batch_entries.add_contract_inv_v2;
using Velrilin.Attachments.Vista.ar.v2.batch_entries.add_non_contract_inv;
using Velrilin.Attachments.Vista.ar.v2.batch_entries.add_non_contract_inv_v2;
using Velrilin.Attachments.Vista.ar.v2.batch_entries.add_receipt;
using Velrilin.Attachments.Vista.ar.v2.batch_entries.remove;
using Velrilin.Attachments.Vista.ar.v2.batches.add_invoice;
using Velrilin.Attachments.Vista.ar.v2.batches.add_invoice_attach;
using Velrilin.Attachments.Vista.ar.v2.batches.add_receipt;
using Velrilin.Attachments.Vista.ar.v2.batches.add_receipt_attach;
using Velrilin.Attachments.Vista.ar.v2.batches.post;
using Velrilin.Attachments.Vista.ar.v2.batches.upsert_invoice;
using Velrilin.Attachments.Vista.ar.v2.batches.upsert_receipt;
using Velrilin.Attachments.Vista.ar.v2.customers.add;
using Velrilin.Attachments.Vista.ar.v2.customers.change;
using Velrilin.Attachments.Vista.ConfigModels;
using batch_entries_add_credit_memo = Velrilin.Attachments.Vista.ar.v2.batch_entries.add_credit_memo;

namespace Velrilin.Attachments.Vista.ar.v2
{
    /// <summary>
    /// Ties the runner to ServiceName and to the two config types, which must match the generic
    /// arguments of the base class so the loaded configuration deserializes into
    /// ActionProcessorConfig.
    /// </summary>
    [ServiceRunner(ActionProcessor.ServiceName, typeof(ActionProcessorConfig),typeof(ViewpointSystemConfig))]
    public class ActionProcessor : QueuedActionHandlerApiServiceV2<ActionProcessorConfig,ViewpointSystemConfig>
    {
        /// <summary>
        /// Used as the runner name in the attribute above; changing it changes how the service is
        /// identified to the runner.
        /// </summary>
        public const string ServiceName = "vista/ar/2 Action Processor";
        
        /// <summary>
        /// The base constructor runs before this body, so Config is read here after the base has
        /// been set up. The ?. chains let a null ApiConfig or a null section yield false, which
        /// registers the handler with processing switched off instead of throwing.
        /// </summary>
        public ActionProcessor(IServiceJobContext jobContext, CancellationToken cancellationToken) : base(jobContext, cancellationToken)
        {
            // Each pointer string is the literal key that queued events are matched on, so its
            // spelling must stay exactly as written, including hyphens and abbreviations that
            // differ from the handler's namespace.
            string objectPointer1 = "vista/ar/2/customers/add";
            QueuedActionHandlerConfig handler1Config = new QueuedActionHandlerConfig
            {
                ProcessQueuedEvent = Config?.ApiConfig?.Customers?.Enable_add_customer ?? false
            };

            // Same pattern as the add pointer: if Customers is absent, Enable_change_customer
            // reads as false and change events are not processed.
            string objectPointer2 = "vista/ar/2/customers/change";
            QueuedActionHandlerConfig handler2Config = new QueuedActionHandlerConfig
            {
                ProcessQueuedEvent = Config?.ApiConfig?.Customers?.Enable_change_customer ?? false
            };

            // Registration happens after both configs are built; every pointer is registered
            // whether or not its flag is on, and only ProcessQueuedEvent decides whether events
            // are acted on.
            RegisterHandlerForDataObjectAction<AddCustomerHandler>(objectPointer1, handler1Config);
            RegisterHandlerForDataObjectAction<ChangeCustomerHandler>(objectPointer2, handler2Config);

            //invoices
            string objPointer = "vista/ar/2/batches/add_invoice";
            // Draws on the Batches section, while the attachment and entry configs below draw on
            // BatchEntries, so one section can be null while the other still enables handlers.
            var invoiceconfig = new QueuedActionHandlerConfig
            {
                ProcessQueuedEvent = Config?.ApiConfig?.Batches?.Enable_add_invoice ?? false

            };

            // Kept separate from add_invoice so that adding and upserting invoice batches can be
            // enabled on their own.
            string objPointer2 = "vista/ar/2/batches/upsert_invoice";
            var upsertinvoiceconfig = new QueuedActionHandlerConfig
            {
                ProcessQueuedEvent = Config?.ApiConfig?.Batches?.Enable_upsert_invoice ?? false
            };


            // The flag comes from BatchEntries, while the handler registered for this pointer is
            // imported from the batches.add_invoice_attach namespace.
            string objPointer3 = "vista/ar/2/batch_entries/add_invoice_attach";
            var invoiceAttachConfig = new QueuedActionHandlerConfig
            {
                ProcessQueuedEvent = Config?.ApiConfig?.BatchEntries?.Enable_add_invoice_attachment ?? false
            };
            //batch_entries/add_contract_inv

            string objPointer4 = "vista/ar/2/batch_entries/add_contract_inv";
            // The original and v2 contract-invoice handlers use separate pointers and flags, so
            // both can be registered together and turned on independently.
            var invoiceHandlerConfig = new QueuedActionHandlerConfig
            {
                ProcessQueuedEvent = Config?.ApiConfig?.BatchEntries?.Enable_add_contract_inv ?? false
            };

            string objPointer4_v2 = "vista/ar/2/batch_entries/add_contract_inv_v2";
            var invoiceHandlerConfig_v2 = new QueuedActionHandlerConfig
            {
                ProcessQueuedEvent = Config?.ApiConfig?.BatchEntries?.Enable_add_contract_inv_v2 ?? false
            };


            // The hyphen in this pointer belongs to the key; the handler is the
            // add_non_contract_inv.Handler registered below.
            string objPointer5 = "vista/ar/2/batch_entries/add_non-contract_inv";
            var nonContractinvoiceAttachConfig = new QueuedActionHandlerConfig
            {
                ProcessQueuedEvent = Config?.ApiConfig?.BatchEntries?.Enable_add_non_contract_inv ?? false
            };

            // The v2 pointer uses its own abbreviated spelling, which must match the queued events
            // exactly.
            string objPointer5_v2 = "vista/ar/2/batch_entries/add_noncntrct_inv_v2";
            var nonContractinvoiceAttachConfig_v2 = new QueuedActionHandlerConfig
            {
                ProcessQueuedEvent = Config?.ApiConfig?.BatchEntries?.Enable_add_non_contract_inv_v2 ?? false
            };

            //receipts
            string objPointer6 = "vista/ar/2/batches/add_receipt";
            // Batches.Enable_add_receipt and BatchEntries.Enable_add_receipt are different flags
            // for two different pointers.
            var receiptconfig = new QueuedActionHandlerConfig
            {
                ProcessQueuedEvent = Config?.ApiConfig?.Batches?.Enable_add_receipt ?? false
            };

            string objPointer7 = "vista/ar/2/batch_entries/add_receipt";
            var receiptHandlerconfig = new QueuedActionHandlerConfig
            {
                ProcessQueuedEvent = Config?.ApiConfig?.BatchEntries?.Enable_add_receipt ?? false
            };
            // Controls the handler that removes batch entries.
            string objPointer8 = "vista/ar/2/batch_entries/remove";
            var removeBatchhandlerconfig = new QueuedActionHandlerConfig
            {
                ProcessQueuedEvent = Config?.ApiConfig?.BatchEntries?.Enable_remove ?? false
            };

            string objPointer9 = "vista/ar/2/batches/upsert_receipt";
            // Kept separate from add_receipt so that adding and upserting receipt batches can be
            // switched independently.
            var upsertReceiptconfig = new QueuedActionHandlerConfig
            {
                ProcessQueuedEvent = Config?.ApiConfig?.Batches?.Enable_upsert_receipt ?? false
            };

            string objPointer10 = "vista/ar/2/batch_entries/add_receipt_attach";
            var receiptAttachConfig = new QueuedActionHandlerConfig
            {
                ProcessQueuedEvent = Config?.ApiConfig?.BatchEntries?.Enable_add_receipt_attachment ?? false
            };

            string objPointer11 = "vista/ar/2/batch_entries/add_credit_memo";
            // Read from BatchEntries.Enable_add_credit_memo; the handler comes through the
            // batch_entries_add_credit_memo alias.
            var addCreditFormConfig = new QueuedActionHandlerConfig
            {
                ProcessQueuedEvent = Config?.ApiConfig?.BatchEntries?.Enable_add_credit_memo ?? false
            };

            string objPointer12 = "vista/ar/2/batch_entries/add_adjustment";
            // The pointer is spelled add_adjustment, while the flag is Enable_add_adjust.
            var addAdjForm = new QueuedActionHandlerConfig
            {
                ProcessQueuedEvent = Config?.ApiConfig?.BatchEntries?.Enable_add_adjust ?? false
            };

            string objPointer13 = "vista/ar/2/batches/post_invoice";
            // The pointer is post_invoice, but its flag is the general Batches.Enable_post and its
            // handler is BatchesPostHandler.
            var postARBatch = new QueuedActionHandlerConfig
            {
                ProcessQueuedEvent = Config?.ApiConfig?.Batches?.Enable_post ?? false
            };




            RegisterHandlerForDataObjectAction<AddInvoiceBatch>(objPointer, invoiceconfig);
            RegisterHandlerForDataObjectAction<UpsertInvoiceBatchHandler>(objPointer2, upsertinvoiceconfig);
            RegisterHandlerForDataObjectAction<AddInvoiceAttachmentHandler>(objPointer3, invoiceAttachConfig);
            // Written with full names because add_contract_inv and add_non_contract_inv both
            // declare a class named Handler, and the short name would be ambiguous.
            RegisterHandlerForDataObjectAction<ar.v2.batch_entries.add_contract_inv.Handler>(objPointer4, invoiceHandlerConfig);
            RegisterHandlerForDataObjectAction<AddContractInvV2Handler>(objPointer4_v2, invoiceHandlerConfig_v2);
            RegisterHandlerForDataObjectAction<ar.v2.batch_entries.add_non_contract_inv.Handler>(objPointer5, nonContractinvoiceAttachConfig);
            RegisterHandlerForDataObjectAction<AddNonContractInvV2Handler>(objPointer5_v2, nonContractinvoiceAttachConfig_v2);

            //receipts
            RegisterHandlerForDataObjectAction<AddReceiptBatch>(objPointer6, receiptconfig);
            // The same pointer-to-handler pattern continues for the receipt, removal, credit-memo,
            // adjustment and posting handlers.
            RegisterHandlerForDataObjectAction<AddReceiptHandler>(objPointer7, receiptHandlerconfig);
            RegisterHandlerForDataObjectAction<ar.v2.batch_entries.remove.RemoveBatchEntriesHandler>(objPointer8, removeBatchhandlerconfig);
            RegisterHandlerForDataObjectAction<UpsertReceiptBatchHandler>(objPointer9, upsertReceiptconfig);
            // The full namespace ties this pointer to the batches.add_receipt_attach handler type.
            RegisterHandlerForDataObjectAction<ar.v2.batches.add_receipt_attach.AddReceiptAttachmentHandler>(objPointer10, receiptAttachConfig);
            RegisterHandlerForDataObjectAction<batch_entries_add_credit_memo.AddCreditMemoHandler>(objPointer11, addCreditFormConfig);
            RegisterHandlerForDataObjectAction<AddAdjustHandler>(objPointer12, addAdjForm);
            // This is the last registration; the base service dispatches only to pointers
            // registered in this constructor.
            RegisterHandlerForDataObjectAction<BatchesPostHandler>(objPointer13, postARBatch);

        }
    }
}
