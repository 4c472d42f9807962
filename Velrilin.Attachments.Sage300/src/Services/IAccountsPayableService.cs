/*
 * Contract for handling two queued accounts-payable actions: creating and posting an invoice
 * batch, and adding attachments to an invoice. Each returns a QueuedActionHandlerOutcome, and the
 * attachment handler takes an optional skipDatabaseUpdate flag that is false unless passed.
 */
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Sage300.SystemInterfaces.ap._1.invoice_batches.add;
using Velrilin.SystemInterface.Sage300.ap.v1.data.invoices.actions.add_attachments;
using System.Threading.Tasks;

namespace Velrilin.Attachments.Sage300.Services
{
    public interface IAccountsPayableService
    {
        Task<QueuedActionHandlerOutcome> HandleInvoiceBatchCreateAndPostAction(AddInvoiceBatchActionInput input);

        Task<QueuedActionHandlerOutcome> HandleInvoiceAddAttachmentAction(AddAttachmentsActionInput input, bool skipDatabaseUpdate = false);
    }
}
