/*
 * Reads EMRR rows per company and streams them out after joining them with that company's EMBG
 * rows through JoinParentAndChildren, with "Breakdown" as the property name to create. For each
 * company the iterator opens one connection and runs the parent query and then the child query on
 * it. It yields the joined rows while that connection is still open. Nothing is queried until the
 * caller starts enumerating, and each company's rows come out before the next company's connection
 * is opened.
 */
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ExtensionMethods;
using System;
using System.Collections.Generic;
using Dapper;
using System.Data.SqlClient;
using Newtonsoft.Json.Linq;
using static Velrilin.Attachments.Vista.ExtensionMethods.JPropertyExtensions;
using static Velrilin.Attachments.Vista.DbConnectionExtensions;
using Velrilin.Attachments.Vista.ConfigModels;
using GnetLogger;
using PriviNia.Core.SystemInterface;

namespace Velrilin.Attachments.Vista.em.v2.rev_category_rates
{
    public class DataReader : DataReaderBase
    {
        public const string Pointer = Constants.rev_category_rates.ObjectCacheEndpoint;

        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger, CacheWriterObjectConfig config) : base(systemConfig, logger)
        {
        }

        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            foreach (var co in companyConfigSquashed.Companies)
            {
                // There is one connection per company. It is disposed after that company's joined
                // rows have all been yielded, or when enumeration is abandoned part way.
                using (var conn = GetOpenConnection())
                {

                    // Category and RevCode are trimmed because Match compares them with the
                    // child's trimmed values. WorkUM is not a join key, so trimming it only tidies
                    // the output.
                    var parentTable = conn.QueryForJObjectWithCustomFields(@"SELECT *
                                FROM EMRR WITH (NOLOCK)
                                WHERE EMCo = @Co
                                ORDER BY EMCo, Category, RevCode, EMGroup", new
                    {
                        Co = co
                    },
                        propertyOperations: new Dictionary<string, Func<JProperty, JProperty>>()
                        {
                            { "Category", JPropertyExtensions.TrimTrailingWhiteSpace },
                            { "RevCode", JPropertyExtensions.TrimTrailingWhiteSpace },
                            { "WorkUM", JPropertyExtensions.TrimTrailingWhiteSpace },
                        });

                    // The child query runs while the ChildForJoin initializer is built, which is
                    // before JoinParentAndChildren is called, and it uses the same open
                    // connection. It trims the same string keys as the parent. If one side kept
                    // trailing spaces, DeepEquals would treat "C1 " and "C1" as different and the
                    // pair would not match.
                    var joined = JoinParentAndChildren(parentTable,
                            new ChildForJoin()
                            {
                                ParentPropertyNameToCreate = "Breakdown",
                                Child = conn.QueryForJObjectWithCustomFields(@"SELECT *
                                    FROM EMBG WITH (NOLOCK)
                                    WHERE EMCo = @Co
                                    ORDER BY EMCo, Category, RevCode, EMGroup, RevBdownCode", new
                                    {
                                        Co = co
                                    },
                                        propertyOperations: new Dictionary<string, Func<JProperty, JProperty>>()
                                        {
                                            { "Category", JPropertyExtensions.TrimTrailingWhiteSpace },
                                            { "RevCode", JPropertyExtensions.TrimTrailingWhiteSpace },
                                            { "RevBdownCode", JPropertyExtensions.TrimTrailingWhiteSpace }
                                        }),
                                Match = (JObject p, JObject c) =>
                                    JToken.DeepEquals(p["EMCo"], c["EMCo"])
                                    && JToken.DeepEquals(p["Category"], c["Category"])
                                    && JToken.DeepEquals(p["RevCode"], c["RevCode"])
                                    && JToken.DeepEquals(p["EMGroup"], c["EMGroup"]),
                                ChildPropertiesToRemove = new List<string> { "EMCo", "Category", "RevCode", "EMGroup" }
                            });

                    // A pair matches only when all four keys are deep-equal. For example, a parent
                    // {EMCo:1, Category:"C1", RevCode:"R1", EMGroup:1} matches a child carrying
                    // those four values, but not one with EMGroup 2. A key missing on both sides
                    // counts as equal, because DeepEquals treats two nulls as equal.
                    // ChildPropertiesToRemove names the same four columns.
                    foreach (var j in joined)
                    {
                        yield return j;
                    }

                }
            }
        }
    }
}
