/*
 * Streams GLPD rows for every configured company, with an "Instances" array of matching GLPI rows
 * attached to each. Companies are handled one at a time. For each, a fresh connection runs both
 * company-filtered queries, and JoinParentAndChildren pairs parents with children on GLCo and
 * PartNo.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using PriviNia.Core.SystemInterface;
using GnetLogger;

namespace Velrilin.Attachments.Vista.gl.v2.account_parts
{
    public class DataReader : DataReaderBase
    {
        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger, CacheWriterObjectConfig config) :
            base(systemConfig, logger)
        {
        }

        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            // The method is an iterator, so each company's connection is opened only when
            // enumeration reaches that company. It is disposed before the next company starts.
            foreach (int company in companyConfigSquashed.Companies)
            {
                using (var conn = GetOpenConnection())
                {
                    var parts = conn.QueryForJObjectWithCustomFields(
                        @"SELECT *
                                FROM GLPD WITH (NOLOCK)
                                WHERE GLCo = @Co
                                ORDER BY GLCo, PartNo",
                        new Dictionary<string, object>
                        {
                            {"@Co", company}
                        });

                    // Match uses JToken.DeepEquals, so key values must agree in both type and
                    // value. GLCo and PartNo are removed from each child because they repeat the
                    // parent's keys.
                    var joined = JoinParentAndChildren(
                        parts,
                        new ChildForJoin
                        {
                            ParentPropertyNameToCreate = "Instances",
                            Child = conn.QueryForJObjectWithCustomFields(
                                @"SELECT *
                                    FROM GLPI WITH (NOLOCK)
                                    WHERE GLCo = @Co
                                    ORDER BY GLCo, PartNo, Instance",
                                new Dictionary<string, object>
                                {
                                    {"@Co", company}
                                }),
                            Match = (p, c) => JToken.DeepEquals(p["GLCo"], c["GLCo"]) && JToken.DeepEquals(p["PartNo"], c["PartNo"]),
                            ChildPropertiesToRemove = new List<string> { "GLCo", "PartNo" }
                        });

                    foreach (var obj in joined)
                    {
                        yield return obj;
                    }
                }
            }
        }
    }
}
