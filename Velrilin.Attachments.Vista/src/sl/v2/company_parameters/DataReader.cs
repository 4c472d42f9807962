/*
 * Streams SL company parameter rows (SLCO) for every company in the squashed configuration. Each
 * row is given an EnforcePhaseCTestLimit value of "N" when the query does not return that column.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using Newtonsoft.Json.Linq;
using Dapper;
using GnetLogger;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using Newtonsoft.Json;
using System.Net.Http;
using Velrilin.Attachments.Vista.shared.refresh_cache;
using Velrilin.Core;

namespace Velrilin.Attachments.Vista.sl.v2.company_parameters
{
    public class DataReader : DataReaderBase
    {
        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger, CacheWriterObjectConfig config)
            : base(systemConfig, logger)
        {
        }

        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            // Wraps each company number as an InClauseValue so the helper can expand them into the
            // @SLCo_List IN clause.
            var companies = companyConfigSquashed.Companies.Select(c => new DbConnectionExtensions.InClauseValue { Value = c }).ToList();

            using (var conn = GetOpenConnection())
            {
                var query = @"
                        SELECT * 
                        FROM SLCO WITH (NOLOCK) 
                        WHERE SLCo in (@SLCo_List)
                        ORDER BY SLCo";

                // A fallback used only when the column is absent from the SELECT * result; a
                // column that the query returns keeps its value.
                var computedProperties = new List<JProperty>
                {
                    new JProperty("EnforcePhaseCTestLimit", "N"),
                };

                var data = conn.QueryForJObjectWithCustomFields(query, new Dictionary<string, object>
                {
                    {"@SLCo_List", companies },
                }, propertiesToAddIfNotSelected: computedProperties, timeout: 60);

                // Yielding inside the using keeps the connection open until the caller finishes
                // enumerating or disposes the enumerator.
                foreach (var item in data)
                {
                    yield return item;
                }
            }
        }
    }
}
