/*
 * Gets the default GL account for an SM work order invoice line from vspAPGLAcctDefaultGet, within
 * the caller's transaction.
 */
using Dapper;
using Velrilin.Attachments.Vista.ActionProcessor.BatchOperations;
using Velrilin.Attachments.Vista.ActionProcessor.Model;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace Velrilin.Attachments.Vista.ActionProcessor.ActionProcessorHandlers.ApTransactionEntryActionHandler.LineItemTypes
{
    public class SmWorkOrder : IInvoiceLineItem
    {
        public Invoiceline GetInvoiceLineItem(ApTransactionEntry apInvoice, Invoiceline apInvoiceline, SqlConnection conn, SqlTransaction trans)
        {
            // The invoice company is passed twice, as Company and as SMCo. PhaseGroupId is the
            // fixed value 8 for every line, and the cost type goes as a string.
            var parameters = new
            {
                PhaseGroupId = 8,
                PartWorkOrder = apInvoiceline.SmWorkOrder,
                Company = apInvoice.Co,
                ScopeNumber = apInvoiceline.Scope,
                CostType = apInvoiceline.SmCostType.ToString(),
                SMCo = apInvoice.Co,
                Retval = string.Empty
            };

            apInvoiceline.GlAcct = GlAccountGetter.Get("vspAPGLAcctDefaultGet", new DynamicParameters(parameters), conn, trans);

            return apInvoiceline;
        }

        public List<string> LineItemFields => new List<string>() { "SMCo", "SMWorkOrder", "SMCostType", "Scope" };
    }
}
