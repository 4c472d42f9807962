/*
 * Completes an EM work order invoice line from its equipment work order item row, found by
 * company, trimmed work order and item on the caller's transaction. It reports problems through
 * its return value: null means success, and any other value is an error message. Lookup failures
 * are raised as BatchInsertException, which the public method catches and turns into that message.
 */
using System;
using System.Data;
using Dapper;
using PriviNia.Partners.Selrotix.Adapter;
using PriviNia.Partners.Selrotix.ApInvoicing;
using PriviNia.Partners.Selrotix.DatabaseAccessors.BatchedRecordInserters;

namespace PriviNia.Partners.Selrotix.ApInvoicing.Extentions
{
    public static class IInvoiceEmWorkOrderExtensions
    {
        public static string SetEmWorkOrderDetailsIfNotProvided(this IInvoiceEmWorkOrder invoiceEmWorkOrderLine, IDbTransaction trans)
        {
            try
            {
                // Without EMCo no lookup is made and the line is left as it was.
                if (invoiceEmWorkOrderLine.EMCo.HasValue)
                {
                    var emwiData = FindEMWIData(invoiceEmWorkOrderLine.EMCo.Value, invoiceEmWorkOrderLine.WO, invoiceEmWorkOrderLine.WOItem, trans);
                    // WO takes the stored WorkOrder value. Because matching compares trimmed
                    // values, the stored value can differ from the line's value in surrounding
                    // whitespace. Equip and CostCode are filled only when blank, so values already
                    // on the line win.
                    invoiceEmWorkOrderLine.WO = emwiData == null ? invoiceEmWorkOrderLine.WO : emwiData.WorkOrder;
                    invoiceEmWorkOrderLine.Equip = string.IsNullOrWhiteSpace(invoiceEmWorkOrderLine.Equip) ? emwiData?.Equipment : invoiceEmWorkOrderLine.Equip;
                    invoiceEmWorkOrderLine.CostCode = string.IsNullOrWhiteSpace(invoiceEmWorkOrderLine.CostCode) ? emwiData?.CostCode : invoiceEmWorkOrderLine.CostCode;
                }
                else
                {
                    return $"No EMCO was set on the EM Work Order Line.";
                }

            }
            catch (BatchInsertException ex)
            {
                return $"Could not retrieve EM Work Order Detail Record for EM Work Order Line. " + ex.Message;
            }

            return null;
        }

        private static EquipmentWorkOrderItemDetail FindEMWIData(int emCo, string wo, int? woItem, IDbTransaction trans)
        {
            const string sql = @"SELECT Equipment, CostCode, WorkOrder
            FROM bEMWI
            WHERE EMCo = @emCo
            AND LTRIM(RTRIM(WorkOrder)) = @wo 
            AND WOItem = @woItem";

            try
            {
                // Both the column and the parameter are trimmed, so work orders with padding still
                // match. QuerySingleOrDefault returns null for no row but throws when there are
                // several.
                var irData = trans.Connection.QuerySingleOrDefault<EquipmentWorkOrderItemDetail>(sql, new { emCo, wo = wo.Trim(), woItem }, trans);

                if (irData == null)
                    throw new BatchInsertException("Could not find a Equipment Work Order Item.");

                return irData;
            }
            catch (Exception)
            {
                // Every exception, including the not-found one thrown just above, is replaced by
                // this message carrying the lookup keys.
                throw new BatchInsertException("Error when attempting to retrieve the Equipment WorkOrder Item Details " + $"EMCo: {emCo} WorkOrder: {wo} WorkOrderItem: {woItem}.");
            }
        }
    }    
    
}
