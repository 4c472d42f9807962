/*
 * Yields GLFY rows for all configured companies through one query on a single connection. Rows are
 * sorted by GLCo and then FYEMO, so each company's rows arrive together.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using PriviNia.Core.SystemInterface;
using GnetLogger;

namespace Velrilin.Attachments.Vista.gl.v2.fiscal_years
{
    public class DataReader : DataReaderBase
    {
        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger, CacheWriterObjectConfig config) :
            base(systemConfig, logger)
        {
        }

        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            // Company numbers become InClauseValue items bound to @CoList, letting one IN clause
            // select every configured company.
            var companies = companyConfigSquashed.Companies
                .Select(company => new DbConnectionExtensions.InClauseValue { Value = company })
                .ToList();

            using (var conn = GetOpenConnection())
            {
                const string Query = @"SELECT *
                        FROM GLFY WITH (NOLOCK) 
                        WHERE GLCo IN (@CoList)
                        ORDER BY GLCo, FYEMO";

                // The query runs when the caller starts iterating, and the connection is disposed
                // when iteration ends or is abandoned.
                foreach (var obj in conn.QueryForJObjectWithCustomFields(
                    Query,
                    new Dictionary<string, object>
                    {
                        {"@CoList", companies}
                    }))
                {
                    yield return obj;
                }
            }
        }
    }
}
