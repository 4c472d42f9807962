/*
 * Contract for building a purchase-order entry line item from its purchase order and the incoming
 * line, inside the caller's SQL connection and transaction, and for listing its field names.
 */
using Velrilin.Attachments.Vista.ActionProcessor.Model;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace Velrilin.Attachments.Vista.ActionProcessor.ActionProcessorHandlers.PoBatchEntryActionHandler.LineItemTypes
{
    public interface IPurchaseOrderLineItem
    {
        PurchaseOrderEntryLineItem GetPurchaseOrderLineItem(PurchaseOrderEntry purchaseOrder, PurchaseOrderEntryLineItem poEntryLineItem, SqlConnection conn, SqlTransaction trans);
        List<string> LineItemFields { get; }
    }
}
