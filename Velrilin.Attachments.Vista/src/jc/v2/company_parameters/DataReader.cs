/*
 * Loads the JCCO row for each configured company and attaches that company's HQCompanyProcess rows
 * for module JC under a new Workflows property, then streams the combined objects. Both queries
 * run on one connection, with the same company list bound to their IN clauses.
 * JoinParentAndChildren pairs each parent with its children through the Match delegate and drops
 * HQCo from each attached child.
 */
using Velrilin.Attachments.JsonUtilities;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using GnetLogger;
using PriviNia.Core.SystemInterface;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Velrilin.Attachments.Vista.jc.v2.company_parameters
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
                // JCCo (+workflows):
                var result = conn.QueryForJObjectWithCustomFields(@"
                        SELECT * 
                        FROM JCCO WITH (NOLOCK) 
                        WHERE JCCo in (@JCCo_List)
                        ORDER BY JCCo", new Dictionary<string, object> { { "@JCCo_List", companyNumbers } }, propertiesToAddIfNotSelected: new List<JProperty> { new JProperty("AutoCloseSLWithJob", "N"), new JProperty("AutoClosePOWithJob", "N") });
                var resultWithWorkflow = JoinParentAndChildren(result, new ChildForJoin
                {
                    ParentPropertyNameToCreate = "Workflows",
                    Child = conn.QueryForJObjectWithCustomFields(@"
                                    SELECT * 
                                    FROM HQCompanyProcess WITH (NOLOCK) 
                                    WHERE HQCo in (@HQCo_List)
                                      AND Mod = 'JC'
                                    ORDER by HQCo, DocType, Process", new Dictionary<string, object> { { "@HQCo_List", companyNumbers } },
                        propertyOperations: new Dictionary<string, Func<JProperty, JProperty>> {
                            { "DocType", property => property.Value<string>() == null? property: new JProperty(property.Name, property.Value<string>().TrimEnd(' '))},
                            { "Process", property => property.Value<string>() == null? property: new JProperty(property.Name, property.Value<string>().TrimEnd(' '))}
                        }
                    ),
                    Match = (p, c) => JToken.DeepEquals(p["JCCo"], c["HQCo"]),
                    ChildPropertiesToRemove = new List<string> { "HQCo" } //PR3126 doesn't take things named HQCo
                });
                // Rows are yielded inside the using block, so the connection stays open until
                // enumeration completes.
                foreach (var row in resultWithWorkflow)
                {
                    yield return row;
                }
            }
        }

    }
}
