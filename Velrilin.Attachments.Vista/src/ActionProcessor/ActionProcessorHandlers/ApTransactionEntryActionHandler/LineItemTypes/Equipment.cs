/*
 * Gets the default GL account for an equipment invoice line by calling bspEMGlacctDflt inside the
 * caller's transaction. It passes the company and the line's EM group, cost type, cost code and
 * equipment. Unlike the work order type, it uses the equipment and cost code exactly as sent on
 * the line.
 */
using Dapper;
using Velrilin.Attachments.Vista.ActionProcessor.BatchOperations;
using Velrilin.Attachments.Vista.ActionProcessor.Model;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace Velrilin.Attachments.Vista.ActionProcessor.ActionProcessorHandlers.ApTransactionEntryActionHandler.LineItemTypes
{
    public class Equipment : IInvoiceLineItem
    {
        public Invoiceline GetInvoiceLineItem(ApTransactionEntry apInvoice, Invoiceline apInvoiceline, SqlConnection conn, SqlTransaction trans)
        {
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

        public List<string> LineItemFields => new List<string>() { "EMCo", "EMGroup", "Equip", "EMCType" };
    }
}
