/*
 * Reads EM cost codes from EMCC for the configured EM groups and attaches each code's cost type
 * rows from EMCX before streaming the results as JSON objects. Both queries trim trailing spaces
 * from CostCode. This matters because the join compares EMGroup and CostCode token by token, so
 * both sides must hold equal values. DataReaderBase's JoinParentAndChildren performs the join, and
 * the connection stays open only while the caller enumerates the iterator.
 */
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using System.Collections.Generic;
using System.Linq;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Velrilin.Attachments.Vista.em.v2.cost_codes
{
    public class DataReader : DataReaderBase
    {
        public const string Pointer = Constants.cost_codes.ObjectCacheEndpoint;

        public DataReader(ViewpointSystemConfig systemConfig, GnetLogger.ILogger logger, CacheWriterObjectConfig config) : base(systemConfig, logger)
        {

        }

        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            using (var conn = GetOpenConnection())
            {
                var emGroups = companyConfigSquashed.EMGroups.Select(x => new DbConnectionExtensions.InClauseValue { Value = x }).ToList();

                // These are not trimmed, so I do that here.  
                IDictionary<string, System.Func<JProperty, JProperty>> customHandlers = new Dictionary<string, System.Func<JProperty, JProperty>>
                {
                    {
                        "CostCode", property => property.Value<string>() == null
                            ? property
                            : new JProperty(property.Name, property.Value<string>().TrimEnd(' '))
                    },
                };

                // The handler map is keyed by column name. For CostCode, a null value is returned
                // unchanged, and any other value is replaced by a new property with only trailing
                // space characters removed, so "100  " becomes "100".
                var viewpointTypes = conn.QueryForJObjectWithCustomFields(@"
    SELECT *
    FROM EMCC WITH (NOLOCK)
    WHERE EMGroup in (@EMGroup_List)
    ORDER BY EMGroup, CostCode
    ", new Dictionary<string, object>()
                {
                    { "@EMGroup_List", emGroups },
                }, propertyOperations: customHandlers);


                // Child rows get the same CostCode trim as the parents. Without it, a parent "100"
                // and a child "100  " would fail JToken.DeepEquals, and that cost code would get
                // none of its cost types. EMGroup and CostCode are listed for removal from child
                // rows because the match already ties each child to a parent holding those values.
                var child = new ChildForJoin
                {
                    ParentPropertyNameToCreate = "CostTypes",
                    Child = conn.QueryForJObjectWithCustomFields(@"
    SELECT *
    FROM EMCX WITH (NOLOCK)
    WHERE EMGroup in (@EMGroup_List)
    ORDER BY EMGroup, CostCode, CostType
    ", new Dictionary<string, object>()
                    {
                        { "@EMGroup_List", emGroups },
                    }, propertyOperations: new Dictionary<string, System.Func<JProperty, JProperty>>
                    {
                        {
                            "CostCode", property => property.Value<string>() == null
                                ? property
                                : new JProperty(property.Name, property.Value<string>().TrimEnd(' '))
                        },
                    }),
                    Match = (p, c) => JToken.DeepEquals(p["EMGroup"], c["EMGroup"]) && JToken.DeepEquals(p["CostCode"], c["CostCode"]),
                    ChildPropertiesToRemove = new List<string> { "EMGroup", "CostCode" },
                };

                // Both queries are ordered by EMGroup and then CostCode, and the child rows are
                // further ordered by CostType.
                var viewpointCodesAndTypes = JoinParentAndChildren(viewpointTypes, child);


                // Items are yielded inside the using block, so the connection stays open while the
                // joined sequence is consumed.
                foreach (var item in viewpointCodesAndTypes)
                {
                    yield return item;
                }
            }
        }
    }
}
