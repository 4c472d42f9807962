/*
 * Yields the GLAC rows of all configured companies from a single query on one connection, ordered
 * by GLCo and then GLAcct.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using PriviNia.Core.SystemInterface;
using GnetLogger;

namespace Velrilin.Attachments.Vista.gl.v2.chart_of_accounts
{
    public class DataReader : DataReaderBase
    {
        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger, CacheWriterObjectConfig config) :
            base(systemConfig, logger)
        {
        }

        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            // Each company number is wrapped as an InClauseValue, so the whole list can be bound
            // to the single @CoList placeholder inside the IN clause.
            var companies = companyConfigSquashed.Companies
                .Select(company => new DbConnectionExtensions.InClauseValue { Value = company })
                .ToList();

            using (var conn = GetOpenConnection())
            {
                const string Query = @"SELECT *
                        FROM GLAC WITH (NOLOCK) 
                        WHERE GLCo IN (@CoList)
                        ORDER BY GLCo, GLAcct";

                // Rows are yielded as they are read, so the connection stays open until the caller
                // finishes or abandons enumeration.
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
