using System;
using System.Data.SqlClient;
using Dapper;
using Velrilin.Attachments.Vista.ActionProcessor.BatchOperations;
using Velrilin.Attachments.Vista.ActionProcessor.Model;

namespace Velrilin.Attachments.Vista.ActionProcessor.ActionProcessorHandlers.PoBatchEntryActionHandler.LineItemTypes
{
    public partial class SmWorkOrder
    {
        /// <summary>
        /// Service work order lines take the AP default account procedure, with the PO company
        /// as Company and, when the line names none, as SMCo.
        /// </summary>
        public PurchaseOrderEntryLineItem GetPurchaseOrderLineItem(PurchaseOrderEntry purchaseOrder, PurchaseOrderEntryLineItem poEntryLineItem, SqlConnection conn, SqlTransaction trans)
        {
            var parameters = new
            {
                PhaseGroupId = 8,
                PartWorkOrder = poEntryLineItem.SmWorkOrder,
                Company = purchaseOrder.Co,
                ScopeNumber = poEntryLineItem.SmScope,
                CostType = poEntryLineItem.SmCostType.ToString(),
                SMCo = poEntryLineItem.SmCo ?? purchaseOrder.Co,
                Retval = string.Empty
            };

            poEntryLineItem.GlAcct = GlAccountGetter.Get("vspAPGLAcctDefaultGet", new DynamicParameters(parameters), conn, trans);
            return poEntryLineItem;
        }
    }
}
