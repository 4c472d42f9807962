/*
 * Declares the field names used by an Inventory line item; LineItemFields builds a new list on
 * every read, so changing one returned list does not affect later reads.
 */
using System.Collections.Generic;
using Velrilin.Attachments.Vista.ActionProcessor.Model;
using System.Data.SqlClient;
using Dapper;

namespace Velrilin.Attachments.Vista.ActionProcessor.ActionProcessorHandlers.PoBatchEntryActionHandler.LineItemTypes
{
    public partial class Inventory : IPurchaseOrderLineItem
    {
        public List<string> LineItemFields => new List<string> { "INCo", "Loc", "Material", "MatlGroup", "ECM" };
    }
}
