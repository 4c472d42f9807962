/*
 * Gets the default GL account for a job cost invoice line by calling bspJCCAGlacctDflt within the
 * caller's transaction. It passes the company and the line's job, phase group, phase and cost
 * type.
 */
using Dapper;
using Velrilin.Attachments.Vista.ActionProcessor.BatchOperations;
using Velrilin.Attachments.Vista.ActionProcessor.Model;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace Velrilin.Attachments.Vista.ActionProcessor.ActionProcessorHandlers.ApTransactionEntryActionHandler.LineItemTypes
{
    public class Job : IInvoiceLineItem
    {
        public Invoiceline GetInvoiceLineItem(ApTransactionEntry apInvoice, Invoiceline apInvoiceline, SqlConnection conn, SqlTransaction trans)
        {
            // The cost type goes to the procedure as a string, built with ToString.
            var parameters = new
            {
                jcco = apInvoice.Co,
                job = apInvoiceline.Job,
                phaseGroup = apInvoiceline.PhaseGroup,
                phase = apInvoiceline.Phase,
                jccType = apInvoiceline.JccType.ToString(),
                glType = "N"
            };

            apInvoiceline.GlAcct = GlAccountGetter.Get("bspJCCAGlacctDflt", new DynamicParameters(parameters), conn, trans);

            return apInvoiceline;
        }

        public List<string> LineItemFields => new List<string>() { "JCCo", "Job", "Phase", "JCCType", "PhaseGroup", "VendorGroup" };
    }
}
