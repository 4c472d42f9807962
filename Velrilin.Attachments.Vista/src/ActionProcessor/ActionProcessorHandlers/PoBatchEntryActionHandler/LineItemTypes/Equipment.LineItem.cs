/*
 * Builds an equipment PO line by asking GlAccountGetter for its GL account from bspEMGlacctDflt,
 * on the caller's connection and transaction.
 */
using System;
using System.Data.SqlClient;
using Dapper;
using Velrilin.Attachments.Vista.ActionProcessor.BatchOperations;
using Velrilin.Attachments.Vista.ActionProcessor.Model;

namespace Velrilin.Attachments.Vista.ActionProcessor.ActionProcessorHandlers.PoBatchEntryActionHandler.LineItemTypes
{
    public partial class Equipment
    {
        /// <summary>
        /// Fills the line's GL account from the equipment cost code and type (bspEMGlacctDflt).
        /// </summary>
        public PurchaseOrderEntryLineItem GetPurchaseOrderLineItem(PurchaseOrderEntry purchaseOrder, PurchaseOrderEntryLineItem poEntryLineItem, SqlConnection conn, SqlTransaction trans)
        {
            // Unlike the work order line, Equip and CostCode are used as the line already holds
            // them. A null EM company falls back to the PO header company.
            var parameters = new
            {
                emCo = poEntryLineItem.EmCo ?? purchaseOrder.Co,
                emGroup = poEntryLineItem.EmGroup,
                costType = poEntryLineItem.EmcType,
                costCode = poEntryLineItem.CostCode,
                equipment = poEntryLineItem.Equip,
                glType = "N"
            };

            // The line is changed in place and also returned.
            poEntryLineItem.GlAcct = GlAccountGetter.Get("bspEMGlacctDflt", new DynamicParameters(parameters), conn, trans);
            return poEntryLineItem;
        }
    }
}
