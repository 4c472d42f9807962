/*
 * Holds the persisted state of one expense workflow as JSON. It links the incoming expense export
 * file to the Sage 300 invoices built from it, and to the per-batch records of invoice and
 * attachment actions. The lists start empty, so a freshly constructed state has no null list to
 * guard against.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Collections.Generic;

namespace Velrilin.SystemInterface.Sage300.__workflow.v1.data
{
    public class ConcurExpenseState : IWorkflowObject
    {
        /// <summary>
        /// Written and read as the enum member's name rather than its number.
        /// </summary>
        [JsonProperty("workflow_status")]
        [JsonConverter(typeof(StringEnumConverter))]
        public WorkflowStatus WorkflowStatus { get; set; }


        [JsonProperty("workflow_id")]
        public string WorkflowId { get; set; }

        [JsonProperty("expense_export_file")]
        public ExpenseExportFile ExpenseExportFile { get; set; }

        [JsonProperty("sage_300_invoices")]
        public Sage300InvoiceHeader Sage300Invoices { get; set; }

        [JsonProperty("workflow_email_distribution_list")]
        public List<string> WorkflowDistributionEmailList { get; set; } = new List<string>();

        /// <summary>
        /// Each entry records one invoice batch action and the per-invoice outcomes reported for
        /// it.
        /// </summary>
        [JsonProperty("sage_invoice_batch_actions")]
        public List<SageInvoiceBatchActionHeader> SageInvoiceBatchActions { get; set; } = new List<SageInvoiceBatchActionHeader>();

        [JsonProperty("sage_attachment_batch_actions")]
        public List<SageAttachmentBatchActionsHeader> SageAttachmentBatchActions { get; set; } = new List<SageAttachmentBatchActionsHeader>();

        /// <summary>
        /// Keeps only the action ids for email actions, with no status or date alongside them.
        /// </summary>
        [JsonProperty("sage_email_action_ids")]
        public List<string> SageEmailActionIds { get; set; } = new List<string>();
    }
}
