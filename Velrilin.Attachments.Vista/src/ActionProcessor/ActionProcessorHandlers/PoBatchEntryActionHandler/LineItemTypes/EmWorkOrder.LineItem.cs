/*
 * Builds an equipment work order PO line. It looks up the equipment and cost code of the work
 * order item in bEMWI, then asks GlAccountGetter for the GL account from bspEMGlacctDflt using
 * those values, all on the caller's connection and transaction.
 */
using System;
using System.Data.SqlClient;
using Dapper;
using Velrilin.Attachments.Vista.ActionProcessor.BatchOperations;
using Velrilin.Attachments.Vista.ActionProcessor.Model;

namespace Velrilin.Attachments.Vista.ActionProcessor.ActionProcessorHandlers.PoBatchEntryActionHandler.LineItemTypes
{
    public partial class EmWorkOrder
    {
        /// <summary>
        /// Takes the equipment and cost code of the work order item (bEMWI), then fills the line's
        /// GL account from them (bspEMGlacctDflt).
        /// </summary>
        public PurchaseOrderEntryLineItem GetPurchaseOrderLineItem(PurchaseOrderEntry purchaseOrder, PurchaseOrderEntryLineItem poEntryLineItem, SqlConnection conn, SqlTransaction trans)
        {
            // The line's own EM company wins; when it is null, the PO header company is used for
            // both lookups and for the procedure.
            var emCo = poEntryLineItem.EmCo ?? purchaseOrder.Co;
            // Both lookups overwrite Equip and CostCode, so they must run before the parameters
            // below read them. When no bEMWI row matches, each becomes null.
            poEntryLineItem.Equip = FindEmwiData(emCo, poEntryLineItem.Wo, poEntryLineItem.WoItem, "Equipment", conn, trans);
            poEntryLineItem.CostCode = FindEmwiData(emCo, poEntryLineItem.Wo, poEntryLineItem.WoItem, "CostCode", conn, trans);

            var parameters = new
            {
                emCo,
                emGroup = poEntryLineItem.EmGroup,
                costType = poEntryLineItem.EmcType,
                costCode = poEntryLineItem.CostCode,
                equipment = poEntryLineItem.Equip,
                glType = "N"
            };

            poEntryLineItem.GlAcct = GlAccountGetter.Get("bspEMGlacctDflt", new DynamicParameters(parameters), conn, trans);
            return poEntryLineItem;
        }

        private static string FindEmwiData(int emCo, string wo, int? woItem, string field, SqlConnection conn, SqlTransaction trans)
        {
            // The column name goes into the SQL text because it cannot be bound as a parameter;
            // this method is only called with Equipment and CostCode.
            var sql = $@"SELECT {field}
                        FROM bEMWI
                        WHERE EMCo = @emCo
                        AND WorkOrder = @wo
                        AND WOItem = @woItem";

            return conn.ExecuteScalar<string>(sql, new { emCo, wo, woItem }, trans);
        }
    }
}
