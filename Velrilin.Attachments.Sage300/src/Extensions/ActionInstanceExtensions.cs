/*
 * Turns an action instance's InputJson text into one of three typed inputs (invoice batch add,
 * attachment add, results email), each by the same parse-then-map step, so callers get a model
 * instead of raw JSON.
 */
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Sage300.SystemInterfaces.ap._1.invoice_batches.add;
using Velrilin.Core.InterfaceSystem;
using Velrilin.SystemInterface.Sage300.ap.v1.data.invoice_batches.actions.send_results_email;
using Velrilin.SystemInterface.Sage300.ap.v1.data.invoices.actions.add_attachments;

namespace Velrilin.Attachments.Sage300.Extensions
{
    public static class ActionInstanceExtensions
    {
        public static AddInvoiceBatchActionInput GetInvoiceBatchCreateActionInputFromInputJson(this ActionInstance actionInstance)
        {
            // JObject.Parse throws on malformed text or a top-level array, and any property the
            // JSON lacks keeps the model's default value.
            return JObject.Parse(actionInstance.InputJson).ToObject<AddInvoiceBatchActionInput>();
        }

        public static AddAttachmentsActionInput GetAddAddAttachmentsActionInputFromInputJson(this ActionInstance actionInstance)
        {
            return JObject.Parse(actionInstance.InputJson).ToObject<AddAttachmentsActionInput>();
        }

        public static SendResultsEmailActionInput GetSendEmailActionInputFromInputJson(this ActionInstance actionInstance)
        {
            return JObject.Parse(actionInstance.InputJson).ToObject<SendResultsEmailActionInput>();
        }
    }
}
