/*
 * Holds one flag that turns the upload of payments to the cache on or off.
 */
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace Velrilin.Attachments.Sage300.ConfigModels
{
    public class PaymentConfig
    {
        [Description("APM_MASTER__INVOICE_PAYMENT -> sage300/ap/1/payments")]
        public bool UploadObject { get; set; }
    }
}
