/*
 * Builds standard maintenance group objects one company at a time. For each company it reads the
 * EMSH group rows and the EMSI item rows, then nests each group's items under an Items property
 * before streaming the groups out. Key columns are trimmed of trailing whitespace in both queries
 * so the DeepEquals key comparison in the join can match them. Both queries sort by the same key
 * prefix. A new connection is opened per company and stays open while that company's rows are
 * yielded.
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


namespace Velrilin.Attachments.Vista.em.v2.std_maint_groups
{
    public class DataReader : DataReaderBase
    {
        public const string Pointer = Constants.std_maint_groups.ObjectCacheEndpoint;

        public DataReader(
            ViewpointSystemConfig systemConfig,
            ILogger logger,
            CacheWriterObjectConfig config) : base(systemConfig, logger) { }

        /// <summary>
        /// As an iterator this runs lazily: nothing is queried until the caller enumerates, and
        /// each company is finished before the next connection is opened.
        /// </summary>
        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            foreach (var company in companyConfigSquashed.Companies)
            {
                using (var conn = GetOpenConnection())
                {
                    // Trimming Equipment and StdMaintGroup on the groups matters as much as on the
                    // items, because DeepEquals compares string values exactly; "T10 " and "T10"
                    // would not match and the group would receive none of its items.
                    var parents = conn.QueryForJObjectWithCustomFields(
                        @"SELECT *
                                FROM EMSH WITH (NOLOCK)
                                WHERE EMCo = @Co
                                ORDER BY EMCo, Equipment, StdMaintGroup",
                        new Dictionary<string, object> { { "@Co", company } },
                        propertyOperations: new Dictionary<string, System.Func<JProperty, JProperty>> {
                                { "Equipment", x => x.TrimTrailingWhiteSpace() },
                                { "StdMaintGroup", x => x.TrimTrailingWhiteSpace() }
                        },
                        timeout: 60);

                    // CostCode and RepairType are trimmed as well, but they take no part in the
                    // match; only EMCo, Equipment and StdMaintGroup link an item to its group.
                    var children = conn.QueryForJObjectWithCustomFields(
                        @"SELECT *
                                    FROM EMSI WITH (NOLOCK)
                                    WHERE EMCo = @Co
                                    ORDER BY EMCo, Equipment, StdMaintGroup, StdMaintItem",
                        new Dictionary<string, object> { { "@Co", company } },
                        propertyOperations: new Dictionary<string, System.Func<JProperty, JProperty>> {
                                { "Equipment", x => x.TrimTrailingWhiteSpace() },
                                { "StdMaintGroup", x => x.TrimTrailingWhiteSpace() },
                                { "CostCode", x => x.TrimTrailingWhiteSpace() },
                                { "RepairType", x => x.TrimTrailingWhiteSpace() },
                        },
                        timeout: 60);

                    // An item is attached to a group only when EMCo, Equipment and StdMaintGroup
                    // are all equal, and those three properties are listed for removal from each
                    // item because the enclosing group already carries them.
                    var concatenatedRows = JoinParentAndChildren(parents, new ChildForJoin
                    {
                        Child = children,
                        ParentPropertyNameToCreate = "Items",
                        Match = (p, c) =>
                            JToken.DeepEquals(p["EMCo"], c["EMCo"])
                            && JToken.DeepEquals(p["Equipment"], c["Equipment"])
                            && JToken.DeepEquals(p["StdMaintGroup"], c["StdMaintGroup"]),
                        ChildPropertiesToRemove = new List<string>() { "EMCo", "Equipment", "StdMaintGroup" },
                    }, null);

                    foreach (var row in concatenatedRows) yield return row;
                }
            }
        }
    }
}
