/*
 * Purchase order settings in three classes. Orders get upload switches and a minimum order date,
 * and receipts get a separate switch. The sync options hold a status map array that pairs each
 * PurchaseOrderStatus value with a status string on the conformed side.
 */
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ServiceConfigSchema.Attributes;
using PriviNia.Partners.Selrotix.Models;
using System;

namespace PriviNia.Partners.Selrotix.ConfigModels
{
    public class PurchaseOrderOptions
    {
        [Title("Upload Purchase Order.")]
        public bool UploadPurchaseOrders { get; set; } = false;

        [Title("Exclude Purchase Orders Before a certain date?")]
        [Description("Any purchase order that has an order by date before the specified date will not be uploaded")]
        public DateTime? MinimumOrderDate { get; set; }

        [Title("Upload Purchase Order Shipping Locations.")]
        [Description("Must also have Purchase Orders uploading for this setting to work.")]
        public bool UploadPurchaseOrderShippingLocations { get; set; } = false;
    }

    public class PurchaseOrderReceiptOptions
    {
        [Title("Upload Purchase Order Receipts.")]
        public bool UploadPurchaseOrderReceipts { get; set; } = false;
    }

    public class PurchaseOrderSyncOptions : SyncOptions
    {
        /// <summary>
        /// No default and no uniqueness check, so the array is null when absent and a status listed
        /// twice yields two entries.
        /// </summary>
        public PurchaseOrderStatusMap[] PurchaseOrderStatusMaps { get; set; }

        public class PurchaseOrderStatusMap
        {
            public PurchaseOrderStatus PurchaseOrderStatus { get; set; }

            public string ConformedStatus { get; set; }
        }
    } 
}
