/*
 * Fills in an EM work order invoice line. It looks up the equipment and cost code stored on the
 * work order item and writes them onto the line, then gets the default GL account from a stored
 * procedure that takes them as inputs. Every query runs on the caller's connection and
 * transaction.
 */
using Dapper;
using Velrilin.Attachments.Vista.ActionProcessor.BatchOperations;
using Velrilin.Attachments.Vista.ActionProcessor.Model;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace Velrilin.Attachments.Vista.ActionProcessor.ActionProcessorHandlers.ApTransactionEntryActionHandler.LineItemTypes
{
    /// <summary>
    /// Work order lines take their equipment and cost code from the bEMWI work order item before
    /// asking for the default account.
    /// </summary>
    public class EmWorkOrder : IInvoiceLineItem
    {
        public Invoiceline GetInvoiceLineItem(ApTransactionEntry apInvoice, Invoiceline apInvoiceline, SqlConnection conn, SqlTransaction trans)
        {
            // These lookups must come first because the GL account call below takes the equipment
            // and cost code as inputs. They overwrite whatever values the line arrived with.
            apInvoiceline.Equip = FindEmwiData(apInvoice.Co, apInvoiceline.Wo, apInvoiceline.WoItem, "Equipment", conn, trans);
            // A missing work order item gives a null cost code rather than an error.
            apInvoiceline.CostCode = FindEmwiData(apInvoice.Co, apInvoiceline.Wo, apInvoiceline.WoItem, "CostCode", conn, trans);

            var parameters = new
            {
                emCo = apInvoice.Co,
                emGroup = apInvoiceline.EmGroup,
                costType = apInvoiceline.EmcType,
                costCode = apInvoiceline.CostCode,
                equipment = apInvoiceline.Equip,
                glType = "N"
            };

            apInvoiceline.GlAcct = GlAccountGetter.Get("bspEMGlacctDflt", new DynamicParameters(parameters), conn, trans);
            return apInvoiceline;
        }

        private static string FindEmwiData(int emCo, string wo, int? woItem, string field, SqlConnection conn, SqlTransaction trans)
        {
            // The column name is interpolated because SQL parameters cannot name columns, and the
            // only callers here pass "Equipment" or "CostCode".
            var sql = $@"SELECT {field} 
                        FROM bEMWI
                        WHERE EMCo = @emCo
                        AND WorkOrder = @wo 
                        AND WOItem = @woItem";

            // ExecuteScalar returns the first column of the first row, or null when no work order
            // item matches.
            return conn.ExecuteScalar<string>(sql, new
            {
                emCo,
                wo,
                woItem
            }, trans);
        }

        public List<string> LineItemFields => new List<string>() { "EMCo", "WO", "WOItem", "EMCType", "Equip" };
    }
}
