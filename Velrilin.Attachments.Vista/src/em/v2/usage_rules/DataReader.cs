/*
 * Builds usage rules objects per company from the EMUR rules tables and their EMUD detail rows.
 * The detail rows are nested under a Rules property, matched on EMCo and RulesTable, and the
 * result is streamed out. The detail query orders rows by Sequence within each table. One
 * connection is opened per company and held for as long as that company's output is being read.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using Dapper;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Vista.ExtensionMethods;
using GnetLogger;


namespace Velrilin.Attachments.Vista.em.v2.usage_rules
{
    public class DataReader : DataReaderBase
    {
        public const string Pointer = Constants.usage_rules.ObjectCacheEndpoint;

        public DataReader(
            ViewpointSystemConfig systemConfig,
            ILogger logger,
            CacheWriterObjectConfig config) : base(systemConfig, logger) { }

        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            foreach (var company in companyConfigSquashed.Companies)
            {
                using (var conn = GetOpenConnection())
                {
                    var parents = conn.QueryForJObjectWithCustomFields(
                        @"SELECT *
                                FROM EMUR WITH (NOLOCK)
                                WHERE EMCo = @Co
                                ORDER BY EMCo, RulesTable",
                        new Dictionary<string, object> { { "@Co", company } },
                        timeout: 60);

                    // RulesTable is trimmed on the detail rows because it is a join key compared
                    // with DeepEquals, where a trailing space would make otherwise equal names
                    // differ; RevCode is trimmed too but takes no part in the match.
                    var children = conn.QueryForJObjectWithCustomFields(
                        @"SELECT *
                                    FROM EMUD WITH (NOLOCK)
                                    WHERE EMCo = @Co
                                    ORDER BY EMCo, RulesTable, Sequence",
                        new Dictionary<string, object> { { "@Co", company } },
                        propertyOperations: new Dictionary<string, System.Func<JProperty, JProperty>> {
                                { "RulesTable", x => x.TrimTrailingWhiteSpace() },
                                { "RevCode", x => x.TrimTrailingWhiteSpace() }
                        },
                        timeout: 60);

                    // Each detail row becomes a child of the rules table row with the same EMCo
                    // and RulesTable, and those two properties are listed for removal from the
                    // child since the parent already holds them.
                    var concatenatedRows = JoinParentAndChildren(parents, new ChildForJoin
                    {
                        Child = children,
                        ParentPropertyNameToCreate = "Rules",
                        Match = (p, c) =>
                            JToken.DeepEquals(p["EMCo"], c["EMCo"])
                            && JToken.DeepEquals(p["RulesTable"], c["RulesTable"]),
                        ChildPropertiesToRemove = new List<string>() { "EMCo", "RulesTable" },
                    }, null);

                    // Rows are yielded inside the using, so this company's connection is released
                    // only after the caller has consumed them or disposed the enumerator.
                    foreach (var row in concatenatedRows) yield return row;
                }
            }
        }
    }
}
