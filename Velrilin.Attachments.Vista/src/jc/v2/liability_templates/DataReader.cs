/*
 * Loads liability templates for the configured companies and nests their detail rows inside them.
 * Three queries run on one open connection, and each is filtered by the same company list. JCTE
 * rows are attached to matching JCTL rows as "BasisEarningCodes", keyed on JCCo, LiabTemplate and
 * LiabType. Those JCTL rows are then attached to JCTH rows as "LiabilityTypes", keyed on JCCo and
 * LiabTemplate. The key columns are removed from each nested child because the parent already
 * carries them. The finished template objects are yielded one at a time.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;

namespace Velrilin.Attachments.Vista.jc.v2.liability_templates
{
    public class DataReader : DataReaderBase
    {
        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger, PriviNia.Core.SystemInterface.CacheWriterObjectConfig config) : base(systemConfig, logger) { }

        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            // Each company value is wrapped once, and the same list is bound as @JCCo_List in all
            // three queries, so header, line and earning-code rows cover the same companies.
            var companies = companyConfigSquashed.Companies.Select(a => new DbConnectionExtensions.InClauseValue { Value = a }).ToList();
            using (var conn = GetOpenConnection())
            {
                // Phase loses its trailing spaces, so "0100  " becomes "0100"; a null Phase is
                // passed through unchanged.
                var jcths = conn.QueryForJObjectWithCustomFields(
                    @"
                        SELECT * 
                        FROM JCTH WITH (NOLOCK) 
                        WHERE JCCo in (@JCCo_List)
                        ORDER BY JCCo, LiabTemplate",
                    new Dictionary<string, object>()
                    {
                        {"@JCCo_List", companies}
                    },
                    propertyOperations: new Dictionary<string, System.Func<JProperty, JProperty>>()
                    {
                        {"Phase", property => property.Value.Value<string>() == null ? property : new JProperty(property.Name, property.Value.Value<string>().TrimEnd(' '))}
                    });

                // The inner join runs first so that each JCTL row already holds its earning codes
                // when it is nested under its template below.
                var jctls = JoinParentAndChildren(
                    conn.QueryForJObjectWithCustomFields(@"
                                        SELECT * 
                                        FROM JCTL WITH (NOLOCK) 
                                        WHERE JCCo in (@JCCo_List)
                                        ORDER BY JCCo, LiabTemplate, LiabType",
                        new Dictionary<string, object>()
                        {
                            {"@JCCo_List", companies}
                        },
                        propertyOperations: new Dictionary<string, System.Func<JProperty, JProperty>>()
                        {
                            {"Phase", property => property.Value.Value<string>() == null ? property : new JProperty(property.Name, property.Value.Value<string>().TrimEnd(' '))}
                        }),
                    new ChildForJoin
                    {
                        ParentPropertyNameToCreate = "BasisEarningCodes",
                        Child = conn.QueryForJObjectWithCustomFields(@"
                                            SELECT * 
                                            FROM JCTE WITH (NOLOCK) 
                                            WHERE JCCo in (@JCCo_List)
                                            ORDER BY JCCo, LiabTemplate, LiabType, EarnCode",
                            new Dictionary<string, object>()
                            {
                                {"@JCCo_List", companies}
                            }),
                        Match = (p, c) => JToken.DeepEquals(p["JCCo"], c["JCCo"]) && JToken.DeepEquals(p["LiabTemplate"], c["LiabTemplate"])
                                          && JToken.DeepEquals(p["LiabType"], c["LiabType"]),
                        ChildPropertiesToRemove = new List<string>() {"JCCo", "LiabTemplate", "LiabType"}
                    });

                // Only JCCo and LiabTemplate are matched here, because a template header has no
                // LiabType.
                var result = JoinParentAndChildren(jcths,
                    new ChildForJoin
                    {
                        ParentPropertyNameToCreate = "LiabilityTypes",
                        Child = jctls,
                        Match = (p, c) => JToken.DeepEquals(p["JCCo"], c["JCCo"]) && JToken.DeepEquals(p["LiabTemplate"], c["LiabTemplate"]),
                        ChildPropertiesToRemove = new List<string>() {"JCCo", "LiabTemplate"},
                    });

                // The method is an iterator, so none of the queries run until the caller starts
                // enumerating. The connection stays open until enumeration finishes or the
                // enumerator is disposed.
                foreach (var row in result)
                {
                    yield return row;
                }
            }
        }
    }
}
