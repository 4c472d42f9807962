/*
 * Registers four queued action handlers for Sage 300 accounts payable. Each handler sits under a
 * fixed action pointer with its own QueuedActionHandlerConfig, whose ProcessQueuedEvent comes from
 * the matching flag in ApActionProcessorConfig. The base class is handed each pointer, handler
 * type and config through RegisterHandlerForDataObjectAction; this constructor only does that
 * wiring. When a flag or the whole config is missing, the handler is still registered, with
 * ProcessQueuedEvent false.
 */
using System.Threading;
using Autofac;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Sage300.ConfigModels;
using Velrilin.Attachments.Sage300.SystemInterfaces.ap._1.posted_invoices.refresh_cache;
using Velrilin.Attachments.Sage300.SystemInterfaces.ap._1.vendor_misc_compl.change;
using Velrilin.Attachments.Sage300.SystemInterfaces.ap._1.vendors.change;
using Velrilin.Attachments.Sage300.SystemInterfaces.ap._1.vendors.qry_posted_inv_ttls;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.ap._1;

[ServiceRunner("sage300/ap/1 Action Processor", typeof(ApActionProcessorConfig), typeof(Sage300SystemConfig))]
public class ApActionProcessor : QueuedActionHandlerApiServiceV2<ApActionProcessorConfig, Sage300SystemConfig>
{
    /// <summary>
    /// Config is read in the body, after the base constructor has run, so the flags come from
    /// whatever the base has loaded by then; each ?? false turns a null path into a disabled
    /// handler.
    /// </summary>
    public ApActionProcessor(IServiceJobContext jobContext, CancellationToken cancellationToken) : base(jobContext, cancellationToken) 
    {
        var changeVendorPointer = "sage300/ap/1/vendors/change";
        var changeVendor = new QueuedActionHandlerConfig
        {
            ProcessQueuedEvent = Config?.ApiConfig?.Vendor.Enable_change ?? false
        };

        RegisterHandlerForDataObjectAction<ChangeVendorActionHandler>(changeVendorPointer, changeVendor);
        
        var vendorMiscCompliancePointer = "sage300/ap/1/vendor_misc_compl/change";
        var vendorMiscCompliance = new QueuedActionHandlerConfig
        {
            ProcessQueuedEvent = Config?.ApiConfig?.VendorMiscCompliance.Enable_change ?? false
        };

        RegisterHandlerForDataObjectAction<ChangeVendorMiscComplianceHandler>(vendorMiscCompliancePointer, vendorMiscCompliance);
        
        var postedInvoicesPointer = "sage300/ap/1/posted_invoices/refresh_cache";
        var postedInvoices = new QueuedActionHandlerConfig
        {
            ProcessQueuedEvent = Config?.ApiConfig?.PostedInvoices.Enable_refreshcache ?? false
        };

        RegisterHandlerForDataObjectAction<RefreshCachePostedInvoicesHandler>(postedInvoicesPointer, postedInvoices);
        
        // This handler also reads from the Vendor section but has its own flag, so enabling
        // vendors/change does not enable it.
        var qryPostedInvTtlsPointer = "sage300/ap/1/vendors/qry_posted_inv_ttls";
        var qryPostedInvTtls = new QueuedActionHandlerConfig
        {
            ProcessQueuedEvent = Config?.ApiConfig?.Vendor?.Enable_qry_posted_inv_ttls ?? false
        };

        RegisterHandlerForDataObjectAction<QryPostedInvTtlsActionHandler>(qryPostedInvTtlsPointer, qryPostedInvTtls);
    }
}
