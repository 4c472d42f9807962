/*
 * Reads every row of the sales_taxes table and returns each one as a JSON object. The fixed query
 * runs through GetDataWithTrimmedStringsAsync, which yields SalesTax models, and each model is
 * converted with JObject.FromObject. ApCacheWriter registers this reader for the sales taxes data
 * object.
 */
using Newtonsoft.Json.Linq;
using ryAP_v1 = Velrilin.Attachments.Foundation.SystemInterface.ap.v1.Models;
using GnetLogger;
using Velrilin.Attachments.Foundation.Clients;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Velrilin.Attachments.Foundation.SystemInterface.ap.v1.sales_taxes
{
    public class SalesTaxesDataReader : FoundationDataReaderBase
    {
        /// <summary>
        /// There is no WHERE clause, so every call reads the full table; WITH (NOLOCK) lets the
        /// read go ahead without waiting on other transactions' locks.
        /// </summary>
        private const string QUERY = @"
            SELECT
               [company_no],
               [tax_no],
               [description],
               [tax_rate],
               [record_status],
               [row_modified_by],
               [row_modified_on],
               [row_unique_id],
               [expense_class_no],
               [revenue_class_no],
               [retainage_type_no],
               [company_id],
               [tax_id],
               [country_no],
               [country_id]
            FROM [sales_taxes] WITH (NOLOCK)";

        public SalesTaxesDataReader(IFoundationClient sqlClient, ILogger logger) : base(sqlClient, logger) { }

        public async override Task<IEnumerable<JObject>> GetFoundationDataAsync(CancellationToken cancellationToken)
        {
            var results = await this.SQLClient.GetDataWithTrimmedStringsAsync<ryAP_v1.SalesTax>(QUERY.ToString());
            // Select is lazy, so the JObjects are built only while the caller enumerates the
            // result.
            return results.Select(o => JObject.FromObject(o));
        }
    }
}
