/*
 * Configuration model for the spectrum/po/1 cache writer: one Api section holding an Enable switch
 * for each purchase-order object. Each section is default-constructed, so a new instance has no
 * null sections. Title and Description attributes supply labels for the configuration schema. Each
 * Description names the source tables or view and the model path the object is written to.
 */
using PriviNia.Core.ConfigModels;
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.po._1
{
    public class PoCacheWriterConfig : ConfigBase
    {
        /// <summary>
        /// Because this defaults to a new Api, ApiConfig is non-null on a default instance.
        /// </summary>
        [Title("spectrum/po/1")]
        public Api ApiConfig { get; set; } = new Api();
    }
    
    public class Api
    {
        [Title("Purchase Order Headers")]
        public PurchaseOrderHeadersConfig PurchaseOrderHeadersConfig { get; set; } = new PurchaseOrderHeadersConfig();
        [Title("Purchase Order Details")]
        public PurchaseOrderDetailsConfig PurchaseOrderDetailsConfig { get; set; } = new PurchaseOrderDetailsConfig();
        [Title("Purchase Order Batch")]
        public PurchaseOrdersBatchConfig PurchaseOrdersBatchConfig { get; } = new PurchaseOrdersBatchConfig();
        [Title("Purchase Order Inquiries")]
        public PurchaseOrdersInquiriesConfig PurchaseOrdersInquiriesConfig { get; } = new PurchaseOrdersInquiriesConfig();
        [Title("Purchase Order Descriptions")]
        public PurchaseOrdersDescriptionsConfig PurchaseOrdersDescritionsConfig { get; } = new PurchaseOrdersDescriptionsConfig();

    }
    
    /// <summary>
    /// Enable defaults to false, so an object is uploaded only when it is switched on.
    /// </summary>
    public class PurchaseOrderHeadersConfig
    {
        [Description("PO_PURCHASE_ORDER_HEADER_MC, PO_ORDER_USER_FIELDS_DET_MC, PA_USER_FIELDS_SETUP_U_MC -> spectrum/po/1/po_headers")]
        public bool Enable { get; set; }
    }
    
    public class PurchaseOrderDetailsConfig
    {
        [Description("PO_PURCHASE_ORDER_DETAIL_MC -> spectrum/po/1/po_details")]
        public bool Enable { get; set; }
    }
    
    public class PurchaseOrdersBatchConfig
    {
        [Description("PURCHASE_ORDERS_Batch -> spectrum/po/1/po_batches")]
        public bool Enable { get; set; }
    }
    
    public class PurchaseOrdersInquiriesConfig
    {
        [Description("PO_INQUIRY_V_MC -> spectrum/po/1/po_inquiries")]
        public bool Enable { get; set; }
    }
    
    public class PurchaseOrdersDescriptionsConfig
    {
        [Description("PO_DESCRIPTION_MC -> spectrum/po/1/po_descriptions")]
        public bool Enable { get; set; }
    }
}
