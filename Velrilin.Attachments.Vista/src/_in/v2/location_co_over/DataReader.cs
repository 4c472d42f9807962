/*
 * Reads INLS rows for all configured companies in one query, ordered by INCo, Loc and Co, and
 * yields them as JSON objects. Only Loc goes through the trailing-whitespace trim. Nothing runs
 * until the caller enumerates.
 */
using System;
using System.Collections.Generic;
using Dapper;
using Velrilin.Attachments.Vista.CacheWriter;
using GnetLogger;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.ExtensionMethods;
using System.Linq;
using System.Data.SqlClient;
using Newtonsoft.Json.Linq;

namespace Velrilin.Attachments.Vista._in.v2.location_co_over
{
    public class DataReader : DataReaderBase
    {
        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger, CacheWriterObjectConfig config) : base(systemConfig, logger)
        {
        }

        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            // The company list becomes InClauseValue items bound to @Companies, so a single round
            // trip covers every company.
            var inCompanies = companyConfigSquashed.Companies.Select(a => new DbConnectionExtensions.InClauseValue { Value = a }).ToList();
            using (var conn = GetOpenConnection())
            {
                var results = conn.QueryForJObjectWithCustomFields(@"SELECT *
                        FROM INLS WITH (NOLOCK) 
                        WHERE INCo IN (@Companies)
                        ORDER BY INCo, Loc, Co", 
                    new Dictionary<string, object>
                    {
                        { "@Companies", inCompanies },
                    },
                    propertyOperations: new Dictionary<string, Func<JProperty,JProperty>>
                    {
                        { "Loc", JPropertyExtensions.TrimTrailingWhiteSpace },
                    });

                // The shared connection is disposed once enumeration completes or the enumerator
                // is disposed.
                foreach (var result in results)
                {
                    yield return result;
                }
            }
        }
    }
}
