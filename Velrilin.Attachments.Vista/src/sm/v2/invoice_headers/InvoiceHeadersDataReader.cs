/*
 * Reads SMInvoice rows as JSON objects, one company after another from the squashed company
 * configuration. GetViewpointObjects overrides the base reader's hook and flattens the per-company
 * sequences that GetInvoiceHeaders produces from a query filtered by company.
 */
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace Velrilin.Attachments.Vista.sm.v2.invoice_headers
{
    public class InvoiceHeadersDataReader : DataReaderBase
    {
        public InvoiceHeadersDataReader(ViewpointSystemConfig systemConfig, ILogger logger) : base(systemConfig, logger)
        {
        }

        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            // Companies are read in the order the configuration lists them. A company with no
            // invoices adds nothing to the output.
            foreach (int company in companyConfigSquashed.Companies)
            {
                foreach (var record in GetInvoiceHeaders(company))
                {
                    yield return record;
                }
            }
        }

        /// <summary>
        /// This is an iterator, so no connection is opened until the caller starts enumerating. The
        /// using keeps that connection open until the last row is yielded or the enumerator is
        /// disposed.
        /// </summary>
        IEnumerable<JObject> GetInvoiceHeaders(int company)
        {

            var query = @"
                SELECT * 
                FROM SMInvoice WITH (NOLOCK) 
                WHERE SMCo = @SMCo
                ORDER BY SMInvoiceID, SMCo, CustGroup, BillToARCustomer, InvoiceNumber, InvoiceDate, Invoiced, BatchMonth, ARCo, InvoiceSummaryLevel, Customer, InvoiceType, Invoice, PaymentType";
            var parameters = new Dictionary<string, object> { { "@SMCo", company } };
            using (var conn = GetOpenConnection())
            {
                var results = conn.QueryForJObjectWithCustomFields(query, parameters, timeout: 60);
                foreach (var result in results)
                {
                    yield return result;
                }
            }
        }

    }
}
