/*
 * Reads every PMEC row whose PMCo is in the configured company list and streams each row as a
 * JObject, ordered by PMCo and then BudgetCode. Trailing spaces are trimmed from the BudgetCode,
 * Phase and UM values on the way out, and null values pass through unchanged. The shared base
 * class supplies the open connection.
 */
using Velrilin.Attachments.JsonUtilities;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using GnetLogger;
using PriviNia.Core.SystemInterface;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Velrilin.Attachments.Vista.jc.v2.budget_codes
{
    public class DataReader : DataReaderBase
    {
        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger, CacheWriterObjectConfig config) : base(systemConfig, logger)
        {
        }

        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            //This keeps IN clause parameters secure 
            var companyNumbers = companyConfigSquashed.Companies.Select(a => new DbConnectionExtensions.InClauseValue { Value = a }).ToList();
            using (var conn = GetOpenConnection())
            {
                // Each property operation replaces a non-null value with a new JProperty of the
                // same name whose value has trailing spaces removed, so "A1  " becomes "A1".
                // Leading spaces and tabs are left in place.
                var results = conn.QueryForJObjectWithCustomFields(@"
                        SELECT * 
                        FROM PMEC WITH (NOLOCK) 
                        WHERE PMCo in (@PMCo_List)
                        ORDER BY PMCo, BudgetCode", new Dictionary<string, object> { { "@PMCo_List", companyNumbers } }, propertyOperations: new Dictionary<string, Func<JProperty, JProperty>>{
                            { "BudgetCode", property => property.Value<string>() == null? property: new JProperty(property.Name, property.Value<string>().TrimEnd(' '))},
                            { "Phase", property => property.Value<string>() == null? property: new JProperty(property.Name, property.Value<string>().TrimEnd(' '))},
                            { "UM", property => property.Value<string>() == null? property: new JProperty(property.Name, property.Value<string>().TrimEnd(' '))},
                        });
                // Yielding inside the using block keeps the connection open until the caller
                // finishes or disposes the enumeration.
                foreach (var result in results)
                {
                    yield return result;
                }
            }
        }

    }
}
