/*
 * Loads the sales tax table and the sales tax rate table and turns each row into a JObject. It
 * returns the tax objects joined with their rates under a new "_rates" property. Rows pair on
 * equal company_no and tax_no, and those two keys are listed for removal from each attached rate.
 */
using Velrilin.Attachments.Foundation.Clients;
using Velrilin.Attachments.Foundation.SystemInterface.ap.v1._Models;
using GnetLogger;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Threading;
using Dapper;
using Velrilin.Attachments.JsonUtilities;

namespace Velrilin.Attachments.Foundation.SystemInterface.ap.v1.sales_taxes
{
    public class SalesTaxesDataReader : FoundationDataReaderBase
    {
        /// <summary>
        /// NOLOCK reads without taking shared locks, and with no WHERE clause the whole table is
        /// loaded.
        /// </summary>
        const string QUERY_SALES_TAXES = "SELECT * FROM [sales_taxes] WITH (NOLOCK)";
        const string QUERY_SALES_TAXES_RATES = "SELECT * FROM [sales_taxes_rates] WITH (NOLOCK)";

        public SalesTaxesDataReader(IFoundationClient sqlClient, ILogger logger) : base(sqlClient, logger)
		{

		}
        public override async Task<IEnumerable<JObject>> GetFoundationDataAsync(CancellationToken cancellationToken)
        {
            var salesTaxesRecords = await SQLClient.GetDataWithTrimmedStringsAsync<SalesTax>(QUERY_SALES_TAXES, null);
            // Select is deferred, so each JObject is built only when the joined result is
            // enumerated.
            var salexTaxesResults = salesTaxesRecords.Select(o => JObject.FromObject(o));
            var salesTaxRateRecords = await SQLClient.GetDataWithTrimmedStringsAsync<SalesTaxRate>(QUERY_SALES_TAXES_RATES, null);
            var salesTaxRateResults = salesTaxRateRecords.Select(o => JObject.FromObject(o));

            // DeepEquals compares token values: a tax with company_no 1 and tax_no "A" matches
            // only rates that have those same two values.
            var childForJoin = new ChildForJoin
            {
                ParentPropertyNameToCreate = "_rates",
                Child = salesTaxRateResults,
                Match = (p, c) => JToken.DeepEquals(p["company_no"], c["company_no"]) && JToken.DeepEquals(p["tax_no"], c["tax_no"]),
                ChildPropertiesToRemove = new List<string> { "company_no", "tax_no" }
            };
            // Wraps the single join description in an array, the form that JoinChildren takes.
            return salexTaxesResults.JoinChildren(new ChildForJoin[] { childForJoin });
        }
    }
}
