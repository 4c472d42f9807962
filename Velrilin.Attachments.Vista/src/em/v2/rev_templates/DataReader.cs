/*
 * Streams EMTH rows per company as JSON objects after combining five result sets through
 * JoinParentAndChildren. EMTC rows are first joined with EMTD rows under "Breakdown", and that
 * result is joined to EMTH under "CategoryRates". EMTE and EMTF go through the same two steps
 * under "Breakdown" and "EquipmentRates". All five queries run on one connection per company
 * before any join call. Rows are yielded while that connection is still open, and nothing runs
 * until the caller enumerates.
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

namespace Velrilin.Attachments.Vista.em.v2.rev_templates
{
    public class DataReader : DataReaderBase
    {
        public const string Pointer = Constants.rev_templates.ObjectCacheEndpoint;

        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger, CacheWriterObjectConfig config) : base(systemConfig, logger)
        {
        }

        /// <summary>
        /// With an empty company list the iterator yields nothing and opens no connection. Each
        /// company is fully queried, joined and yielded before the next company's connection is
        /// opened.
        /// </summary>
        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            foreach (var co in companyConfigSquashed.Companies)
            {
                // The using is disposed only after the yield loop below finishes, or when the
                // caller abandons enumeration, so all five queries and the joins share this single
                // connection.
                using (var conn = GetOpenConnection())
                {
                    // Only RevTemplate is trimmed here. It is the sole string key the outer Match
                    // compares against EMTC and EMTE rows, which trim it as well.
                    var parentTable = conn.QueryForJObjectWithCustomFields(@"SELECT *
                        FROM EMTH WITH (NOLOCK)
                        WHERE EMCo = @Co
                        ORDER BY EMCo, RevTemplate", new
                    {
                        Co = co
                    } ,
                    propertyOperations: new Dictionary<string, Func<JProperty, JProperty>>()
                    {
                        { "RevTemplate", JPropertyExtensions.TrimTrailingWhiteSpace },
                    });

                    // EMTC rows are sorted by the parent's leading columns and then by the keys
                    // the breakdown Match uses. RevTemplate, Category and RevCode are trimmed to
                    // agree with the trimmed EMTH and EMTD values they are compared with.
                    var category = conn.QueryForJObjectWithCustomFields(@"SELECT *
                        FROM EMTC WITH (NOLOCK)
                        WHERE EMCo = @Co
                        ORDER BY EMCo, RevTemplate, Category, RevCode, EMGroup", new
                        {
                            Co = co
                        },
                    propertyOperations: new Dictionary<string, Func<JProperty, JProperty>>()
                    {
                        { "RevTemplate", JPropertyExtensions.TrimTrailingWhiteSpace },
                        { "Category", JPropertyExtensions.TrimTrailingWhiteSpace },
                        { "RevCode", JPropertyExtensions.TrimTrailingWhiteSpace },
                    });

                    // Every string key shared with EMTC is trimmed, so the inner Match compares
                    // like with like. For example, "C1 " against "C1" would otherwise fail
                    // DeepEquals. RevBdownCode is trimmed but never compared.
                    var categoryBreakdown = conn.QueryForJObjectWithCustomFields(@"SELECT *
                        FROM EMTD WITH (NOLOCK)
                        WHERE EMCo = @Co
                        ORDER BY EMCo, RevTemplate, Category, RevCode, EMGroup, RevBdownCode", new
                        {
                            Co = co
                        },
                    propertyOperations: new Dictionary<string, Func<JProperty, JProperty>>()
                    {   
                        { "RevTemplate", JPropertyExtensions.TrimTrailingWhiteSpace },
                        { "Category", JPropertyExtensions.TrimTrailingWhiteSpace },
                        { "RevCode", JPropertyExtensions.TrimTrailingWhiteSpace },
                        { "RevBdownCode", JPropertyExtensions.TrimTrailingWhiteSpace },
                    });

                    // This mirrors the EMTC query with Equipment in place of Category. Its trimmed
                    // keys line up with the EMTF trims below and with the EMTH RevTemplate trim.
                    var equipment = conn.QueryForJObjectWithCustomFields(@"SELECT *
                        FROM EMTE WITH (NOLOCK)
                        WHERE EMCo = @Co
                        ORDER BY EMCo, RevTemplate, Equipment, RevCode, EMGroup", new
                        {
                            Co = co
                        },
                    propertyOperations: new Dictionary<string, Func<JProperty, JProperty>>()
                    {   
                        { "RevTemplate", JPropertyExtensions.TrimTrailingWhiteSpace },
                        { "Equipment", JPropertyExtensions.TrimTrailingWhiteSpace },
                        { "RevCode", JPropertyExtensions.TrimTrailingWhiteSpace },
                    });

                    // The same keys as EMTE are trimmed, plus RevBdownCode, so the equipment
                    // breakdown Match sees padding-free strings on both sides.
                    var equipmentBreakdown = conn.QueryForJObjectWithCustomFields(@"SELECT *
                        FROM EMTF WITH (NOLOCK)
                        WHERE EMCo = @Co
                        ORDER BY EMCo, RevTemplate, Equipment, RevCode, EMGroup, RevBdownCode", new
                        {
                            Co = co
                        },
                    propertyOperations: new Dictionary<string, Func<JProperty, JProperty>>()
                    {   
                        { "RevTemplate", JPropertyExtensions.TrimTrailingWhiteSpace },
                        { "Equipment", JPropertyExtensions.TrimTrailingWhiteSpace },
                        { "RevCode", JPropertyExtensions.TrimTrailingWhiteSpace },
                        { "RevBdownCode", JPropertyExtensions.TrimTrailingWhiteSpace },
                    });

                    // The inner calls are argument expressions, so they run before this outer
                    // call: the category join first, then the equipment join. Inner Matches need
                    // all five rate keys; for example, an EMTD row {EMCo:1, RevTemplate:"T1",
                    // Category:"C", RevCode:"R", EMGroup:1} pairs with the EMTC row holding those
                    // values, but not one with EMGroup 2. Outer Matches compare only EMCo and
                    // RevTemplate, reading them from what the inner joins return, so those columns
                    // must survive the inner joins. Each ChildPropertiesToRemove names exactly the
                    // columns its own Match compares.
                    var joined = JoinParentAndChildren(parentTable,
                            new ChildForJoin
                            {
                                ParentPropertyNameToCreate = "CategoryRates",
                                Child = JoinParentAndChildren(category,
                                    new ChildForJoin
                                    {
                                        ParentPropertyNameToCreate = "Breakdown",
                                        Child = categoryBreakdown,
                                        Match = (JObject p, JObject c) =>
                                            JToken.DeepEquals(p["EMCo"], c["EMCo"])
                                            && JToken.DeepEquals(p["RevTemplate"], c["RevTemplate"])
                                            && JToken.DeepEquals(p["Category"], c["Category"])
                                            && JToken.DeepEquals(p["RevCode"], c["RevCode"])
                                            && JToken.DeepEquals(p["EMGroup"], c["EMGroup"]),
                                        ChildPropertiesToRemove = new List<string> { "EMCo", "RevTemplate", "Category", "RevCode", "EMGroup" }
                                    }),
                                Match = (JObject p, JObject c) =>
                                    JToken.DeepEquals(p["EMCo"], c["EMCo"])
                                    && JToken.DeepEquals(p["RevTemplate"], c["RevTemplate"]),
                                ChildPropertiesToRemove = new List<string> { "EMCo", "RevTemplate" }
                            },
                            new ChildForJoin
                            {
                                ParentPropertyNameToCreate = "EquipmentRates",
                                Child = JoinParentAndChildren(equipment,
                                    new ChildForJoin
                                    {
                                        ParentPropertyNameToCreate = "Breakdown",
                                        Child = equipmentBreakdown,
                                        Match = (JObject p, JObject c) =>
                                            JToken.DeepEquals(p["EMCo"], c["EMCo"])
                                            && JToken.DeepEquals(p["RevTemplate"], c["RevTemplate"])
                                            && JToken.DeepEquals(p["Equipment"], c["Equipment"])
                                            && JToken.DeepEquals(p["RevCode"], c["RevCode"])
                                            && JToken.DeepEquals(p["EMGroup"], c["EMGroup"]),
                                        ChildPropertiesToRemove = new List<string> { "EMCo", "RevTemplate", "Equipment", "RevCode", "EMGroup" }
                                    }),
                                Match = (JObject p, JObject c) =>
                                    JToken.DeepEquals(p["EMCo"], c["EMCo"])
                                    && JToken.DeepEquals(p["RevTemplate"], c["RevTemplate"]),
                                ChildPropertiesToRemove = new List<string> { "EMCo", "RevTemplate" }
                            });

                    // Each yielded object comes from the outer join over EMTH rows. The loop stays
                    // inside the using so the connection lives until the company's last row is
                    // taken.
                    foreach (var j in joined)
                    {
                        yield return j;
                    }

                }
            }
        }
    }
}
