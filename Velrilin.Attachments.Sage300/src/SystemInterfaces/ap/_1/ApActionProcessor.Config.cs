/*
 * Defines the on/off switches for the sage300/ap/1 action processor: one flag per queued action,
 * grouped into vendor, vendor misc compliance and posted invoice sections under ApiConfig. The
 * processor reads each flag to decide whether that action's queued events are processed.
 */
using PriviNia.Core.ServiceConfigSchema.Attributes;
using PriviNia.Core.SystemInterface;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.ap._1;

public class ApActionProcessorConfig : QueuedActionHandlerServiceConfigV2
{
    /// <summary>
    /// Creating every section here keeps ApiConfig and its three sections non-null for a config
    /// built this way, and every flag starts false.
    /// </summary>
    public ApActionProcessorConfig()
    {
        ApiConfig = new()
        {
            Vendor = new(),
            VendorMiscCompliance = new(),
            PostedInvoices = new()
        };
    }

    [Title("sage300/ap/1")]
    public Api ApiConfig { get; set; }

    public class Api
    {
        [Title("Vendors")]
        public Vendor Vendor { get; set; }


        [Title("Vendor Misc Compliance")]
        public VendorMiscCompliance VendorMiscCompliance { get; set; }

        [Title("Posted Invoices")]
        public PostedInvoices PostedInvoices { get; set; }
    }

    public class Vendor
    {
        [Description("sage300/ap/1/vendors/change")]
        public bool Enable_change { get; set; }
        [Description("sage300/ap/1/vendors/qry_posted_inv_ttls")]
        public bool Enable_qry_posted_inv_ttls { get; set; }
    }

    public class VendorMiscCompliance
    {
        [Description("sage300/ap/1/vendor_misc_compliance/change")]
        public bool Enable_change { get; set; }

    }

    public class PostedInvoices
    {
        [Description("sage300/ap/1/posted_invoices/refresh_cache")]
        public bool Enable_refreshcache { get; set; }
    }
}
