/*
 * Holds one flag that turns the upload of payment line items to the cache on or off.
 */
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace Velrilin.Attachments.Sage300.ConfigModels
{
    public class PaymentLineItemConfig
    {
        [Description("APM_MASTER__DIST_PAYMENT -> sage300/ap/1/payment_line_items")]
        public bool UploadObject { get; set; }
    }
}
