/*
 * Settings for the requisitions component, registered by key with the requisitions datatype. It
 * holds an approval-state switch and an email address for failed posting reports.
 */
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace PriviNia.Core.Integrations.ViewpointProcore
{
    [IntegrationConfig("Requisitions", IntegrationConfigHack.Datatype.Requisitions)]
    public class RequisitionIntegrationComponent : IntegrationComponentConfig
    {
        [Title("Send Requisition As UnApproved Invoice")]
        [Description("Requisitions by default will be sent to Vista as AP Approved Invoices, select this setting if you would like to send them as AP UnApproved Invoices.")]
        public bool SendRequisitionToVistaAsUnApprovedInvoice { get; set; }

        /// <summary>
        /// This is a plain string, and nothing here checks its format.
        /// </summary>
        [Title("Failed AP Post Email")]
        [Description("Requisitions sent to AP Transactions can fail while posting but are still marked as synced with Procore. This email will be used to send the User batch error details so they can decide how to proceed either correct and post the invoice batch OR delete and re-export the invoice batch.")]
        public string FailedInvoicePostingEmail { get; set; }
    }
}
