/*
 * Holds the cache writer's upload switches, one Enable flag per Sage 300 accounts payable data
 * object. Each Description names the source tables and the target pointer. ApCacheWriter reads
 * each flag to set UploadObject for the matching data reader.
 */
using PriviNia.Core.ConfigModels;
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.ap._1;
public class ApCacheWriterConfig : ConfigBase
{
    /// <summary>
    /// Building all four sections here keeps them non-null for a config made by this constructor,
    /// with every upload off by default.
    /// </summary>
    public ApCacheWriterConfig()
    {
        ApiConfig = new()
        {
            Check = new(),
            VendorMiscCompliance = new(),
            InvoicePayments = new(),
            PostedInvoices = new()
        };
    }

    public Api ApiConfig { get; set; }
}

public class Api
{
    [Title("Check")]
    public Check Check { get; set; }
    [Title("Vendor Misc Compliance")]
    public VendorMiscCompliance VendorMiscCompliance { get; set; }
    [Title("Invoice Payments")]
    public InvoicePayments InvoicePayments { get; set; }
    [Title("Posted Invoices")]
    public PostedInvoices PostedInvoices { get; set; }
}

public class Check
{

    [Description("APM_MASTER__CHECK -> sage300/ap/1/check")]
    public bool Enable { get; set; }

}

public class VendorMiscCompliance
{

    [Description("VENDOR_MISC_COMPLIANCE_TABLE -> sage300/ap/1/vendor_misc_compl")]
    public bool Enable { get; set; }
}

public class InvoicePayments
{
    [Description("APM_MASTER__INVOICE_PAYMENT -> sage300/ap/1/invoice_payments")]
    public bool Enable { get; set; }
}

public class PostedInvoices
{
    [Description("APM_MASTER__INVOICE, APM_MASTER__DISTRIBUTION -> sage300/ap/1/posted_invoices")]
    public bool Enable { get; set; }
}
