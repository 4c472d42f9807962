/*
 * Reads every row of PREHFullName for the configured companies and yields each one as a JObject.
 * The companies from the squashed config become in-clause values bound to @Co, and the query runs
 * with a 60-second timeout.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using Dapper;

namespace Velrilin.Attachments.Vista.pr.v2.employees_lite
{
    public class PrEmployeesLiteDataReader : DataReaderBase
    {
        private readonly string   QUERY_PREHFullName = @"
            SELECT * 
            FROM PREHFullName WITH (NOLOCK) 
            WHERE PRCo IN (@Co)";

        public PrEmployeesLiteDataReader(ViewpointSystemConfig systemConfig, ILogger logger) : base(systemConfig, logger)
        {}

        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            var inClause = companyConfigSquashed.Companies.Select(x => new DbConnectionExtensions.InClauseValue(){Value = x}).ToList();
            using (var con = GetOpenConnection())
            {
                foreach (var row in con.QueryForJObjectWithCustomFields(
                    QUERY_PREHFullName,
                    new Dictionary<string, object>
                    {
                        { "@Co", inClause }
                    },
                    timeout: 60
                    ))
                {
                    // Yielding inside the using block keeps the connection open until the caller
                    // finishes enumerating or disposes of the enumerator.
                    yield return row;
                }
            }
        }
    }
}
