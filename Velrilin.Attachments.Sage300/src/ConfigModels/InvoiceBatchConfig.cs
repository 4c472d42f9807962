/*
 * Holds one flag that turns the upload of invoice batches to the cache on or off.
 */
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace Velrilin.Attachments.Sage300.ConfigModels
{
    public class InvoiceBatchConfig
    {
        [Description("API_NEW__Batch -> sage300/ap/1/invoice_batches")]
        public bool UploadObject { get; set; }
    }
}
