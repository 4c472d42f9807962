/*
 * Streams MS invoices company by company, each invoice header from MSIH with its lines from MSIL
 * nested under "__InvoiceDetails". For each company, GetInvoices opens its own connection and
 * reads both tables filtered by that company and sorted by MSCo, MSInv. It then joins headers to
 * lines through the base JoinParentAndChildren. Every step is a lazy iterator, so a company's
 * connection exists only while its invoices are being enumerated.
 */
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using GnetLogger;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using System.Data.SqlClient;

namespace Velrilin.Attachments.Vista.ms.v2.invoices
{
    class InvoicesDataReader : DataReaderBase
    {
        public InvoicesDataReader(ViewpointSystemConfig systemConfig, ILogger logger)
            : base(systemConfig, logger)
        {
        }

        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            foreach (var company in companyConfigSquashed.Companies)
            {
                var invoices = GetInvoices(company);
                foreach (var i in invoices)
                {
                    yield return i;
                }
            }
        }

        private IEnumerable<JObject> GetInvoices(int company)
        {
            // This connection stays open while the invoices are enumerated and is disposed
            // when enumeration ends.
            using (var conn = GetOpenConnection())
            {
                var parameters = new Dictionary<string, object>
                {
                    { "@MSCo", company }
                };

                // Both reads share this connection and the same @MSCo parameter, so headers and
                // lines come from the same company.
                var parents = GetData(conn, "MSIH", parameters);
                var children = GetData(conn, "MSIL", parameters);

                foreach (var invoice in JoinParentAndChildren(parents, children))
                {
                    yield return invoice;
                }
            }
        }

        private IEnumerable<JObject> GetData(SqlConnection conn, string table, Dictionary<string, object> parameters)
        {
            // The table name is interpolated into the SQL rather than bound as a parameter. It is
            // only ever passed the fixed names MSIH and MSIL.
            var sql = $@"
                SELECT * 
                FROM {table} WITH (NOLOCK) 
                WHERE MSCo = @MSCo
                ORDER BY MSCo, MSInv";

            return conn.QueryForJObjectWithCustomFields(sql, parameters);
        }

        private IEnumerable<JObject> JoinParentAndChildren(
            IEnumerable<JObject> parentData, IEnumerable<JObject> childData)
        {
            return JoinParentAndChildren(parentData,
                new ChildForJoin
                {
                    ParentPropertyNameToCreate = "__InvoiceDetails",
                    Child = childData,
                    Match = (p, c) => JToken.DeepEquals(p["MSCo"], c["MSCo"]) && JToken.DeepEquals(p["MSInv"], c["MSInv"]),
                    ChildPropertiesToRemove = new List<string> { "MSCo", "MSInv" }
                });
        }
    }
}
