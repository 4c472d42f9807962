/*
 * Fills in an inventory invoice line. The default GL account comes from bspINGlacctDflt for the
 * line's location and material, and the line's ECM is then set from the LastECM column of the
 * matching bINMT material row. Both calls use the caller's connection and transaction.
 */
using Dapper;
using Velrilin.Attachments.Vista.ActionProcessor.BatchOperations;
using Velrilin.Attachments.Vista.ActionProcessor.Model;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace Velrilin.Attachments.Vista.ActionProcessor.ActionProcessorHandlers.ApTransactionEntryActionHandler.LineItemTypes
{
    public class Inventory : IInvoiceLineItem
    {
        public Invoiceline GetInvoiceLineItem(ApTransactionEntry apInvoice, Invoiceline apInvoiceline, SqlConnection conn, SqlTransaction trans)
        {
            var parameters = new
            {
                inCo = apInvoice.Co,
                location = apInvoiceline.Loc,
                material = apInvoiceline.Material,
                matlGroup = apInvoiceline.MatlGroup,
                glType = "N"
            };

            apInvoiceline.GlAcct = GlAccountGetter.Get("bspINGlacctDflt", new DynamicParameters(parameters), conn, trans);

            // This runs after the GL lookup and overwrites any ECM the line already had, setting
            // null when no material row matches.
            apInvoiceline.Ecm = FindMaterialEcm(apInvoice, apInvoiceline, conn, trans);

            return apInvoiceline;
        }

        private string FindMaterialEcm(ApTransactionEntry apInvoice, Invoiceline apInvoiceline, SqlConnection conn, SqlTransaction trans)
        {
            var sql = @"SELECT LastECM 
                        FROM bINMT
                        WHERE INCo = @inCo
                        AND Loc = @location 
                        AND MatlGroup = @matlGroup 
                        AND Material = @material";

            // These parameters match the GL call's, so both queries read the same company,
            // location, material group and material.
            return conn.ExecuteScalar<string>(sql, new
            {
                inCo = apInvoice.Co,
                location = apInvoiceline.Loc,
                matlGroup = apInvoiceline.MatlGroup,
                material = apInvoiceline.Material
            }, trans);
        }

        public List<string> LineItemFields => new List<string>() { "INCo", "Loc", "Material", "MatlGroup", "ECM" };
    }
}
