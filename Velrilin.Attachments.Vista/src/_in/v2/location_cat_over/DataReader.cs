/*
 * Reads all INLO rows for the configured companies in one query on one connection and yields them
 * as JSON objects. The rows are sorted by INCo, Loc, MatlGroup and Category, with Loc and Category
 * passed through the trailing-whitespace trim.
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

namespace Velrilin.Attachments.Vista._in.v2.location_cat_over
{
    public class DataReader : DataReaderBase
    {
        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger, CacheWriterObjectConfig config) : base(systemConfig, logger)
        {
        }

        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            // Each company is wrapped in InClauseValue so the whole list can be bound to the
            // single @Companies placeholder in the IN clause, instead of running one query per
            // company.
            var inCompanies = companyConfigSquashed.Companies.Select(a => new DbConnectionExtensions.InClauseValue { Value = a }).ToList();
            using (var conn = GetOpenConnection())
            {
                var results = conn.QueryForJObjectWithCustomFields(@"SELECT *
                        FROM INLO WITH (NOLOCK) 
                        WHERE INCo IN (@Companies)
                        ORDER BY INCo, Loc, MatlGroup, Category", 
                    new Dictionary<string, object>
                    {
                        { "@Companies", inCompanies },
                    },
                    propertyOperations: new Dictionary<string, Func<JProperty,JProperty>>
                    {
                        { "Loc", JPropertyExtensions.TrimTrailingWhiteSpace },
                        { "Category", JPropertyExtensions.TrimTrailingWhiteSpace },
                    });

                // The connection stays open until enumeration of these results finishes or the
                // enumerator is disposed.
                foreach (var result in results)
                {
                    yield return result;
                }
            }
        }
    }
}
