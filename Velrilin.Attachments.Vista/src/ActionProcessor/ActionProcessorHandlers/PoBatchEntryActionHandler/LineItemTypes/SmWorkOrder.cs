/*
 * Supplies the service work order column names for a purchase order line item, building a new
 * four-name list on each read of LineItemFields.
 */
using System.Collections.Generic;

namespace Velrilin.Attachments.Vista.ActionProcessor.ActionProcessorHandlers.PoBatchEntryActionHandler.LineItemTypes
{
    /// <summary>
    ///     Line type for Service Work Orders
    /// </summary>
    public partial class SmWorkOrder : IPurchaseOrderLineItem
    {
        public List<string> LineItemFields => new List<string>
        {
            "SMCo",
            "SMWorkOrder",
            "SMCostType",
            "SMScope"
        };
    }
}
