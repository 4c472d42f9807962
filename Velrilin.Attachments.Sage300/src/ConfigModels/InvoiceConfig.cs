/*
 * Holds one flag that turns the upload of invoices to the cache on or off.
 */
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace Velrilin.Attachments.Sage300.ConfigModels
{
    public class InvoiceConfig
    {
        [Description("API_NEW__INVOICE -> sage300/ap/1/invoices")]
        public bool UploadObject { get; set; }
    }
}
