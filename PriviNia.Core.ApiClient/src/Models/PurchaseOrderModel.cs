using System;
using System.Collections.Generic;
using PriviNia.Core.ConformedDbModels;

namespace PriviNia.Core.ApiClient.Models
{
    /// <summary>
    /// A conformed purchase order as the API serves it (api/PurchaseOrders), with its vendor and
    /// its line items.
    /// </summary>
    public class PurchaseOrderModel : ConformedBase
    {
        public string Number { get; set; }

        public string Description { get; set; }

        public DateTime OrderDate { get; set; }

        public VendorModel Vendor { get; set; }

        public List<PurchaseOrderLineItemModel> PurchaseOrderLineItems { get; set; }
    }
}
