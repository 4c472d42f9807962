/*
 * AP invoice download settings: switches for downloading invoices and their attachments,
 * auto-posting approved batches and applying validation on insert, plus the addresses of people to
 * notify.
 */
using PriviNia.Core.ConfigModels;
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace PriviNia.Partners.Selrotix.ConfigModels
{
    public class ViewpointApInvoiceDownloadConfig:ConfigBase
    {
        [Title("Download AP Invoices")]
        public bool DownloadApInvoices { get; set; }

        [Title("Download AP Invoice Attachments")]
        [Description("Selecting this will enter the related Attachment Files to AP Invoices.")]
        public bool DownloadApInvoiceAttachments { get; set; } = false;

        /// <summary>
        /// Nullable, unlike its neighbours, so an unset value stays distinct from false.
        /// </summary>
        [Title("Auto Post Approved AP Invoice Batches")]
        [Description("Selecting this will post the Approved AP Invoice Batch.")]
        public bool? AutoPostApInvoiceBatch { get; set; }

        [Title("Apply Validation Logic")]
        [Description("Apply validation logic when inserting Ap Invoices. This feature should be enabled on an exception basis only. Please discuss with Concur Product Manager before enabling Validation Logic.")]
        public bool ApplyValidationLogic { get; set; } = false;

        /// <summary>
        /// No default, so the array is null when no addresses are configured.
        /// </summary>
        [Title("Email Addresses")]
        [Description("Input the Emails of the responsible review parties.")]
        public string[] EmailsToNotify { get; set; }
    }
}
