/*
 * Declares the field names used by an EmWorkOrder line item; LineItemFields builds a new list on
 * every read, so changing one returned list does not affect later reads.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using Dapper;
using Velrilin.Attachments.Vista.ActionProcessor.Model;

namespace Velrilin.Attachments.Vista.ActionProcessor.ActionProcessorHandlers.PoBatchEntryActionHandler.LineItemTypes
{
    public partial class EmWorkOrder : IPurchaseOrderLineItem
    {
        public List<string> LineItemFields => new List<string> { "EMCo", "WO", "WOItem", "EMCType", "Equip" };
    }
}
