/*
 * Reads every PRRC race code row for the configured companies, ordered by company and race, as a
 * flat stream of JSON objects with no child joins.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using GnetLogger;

namespace Velrilin.Attachments.Vista.pr.v2.race_codes
{
    public class DataReader: DataReaderBase
    {
        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger, CacheWriterObjectConfig config) : base(systemConfig, logger)
        {
        }

        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            using (var conn = GetOpenConnection())
            {
                // Each company is wrapped as an InClauseValue so the list can be bound to the
                // @PRCo_List parameter in the IN clause.
                var companiesList = companyConfigSquashed.Companies.Select(a => new DbConnectionExtensions.InClauseValue{Value = a}).ToList();

                var queryResult = conn.QueryForJObjectWithCustomFields(@"
    SELECT * 
    FROM PRRC WITH (NOLOCK) 
    WHERE PRCo in (@PRCo_List)
    ORDER BY PRCo, Race", new Dictionary<string, object>{
                {"@PRCo_List", companiesList }});

                // Yielding inside the using block keeps the connection open until enumeration
                // completes.
                foreach(var q in queryResult)
                    yield return q;
            }
        }

    }

}
