/*
 * Reads department rows from EMDM for the configured companies and adds four child collections
 * read from EMDG, EMDO, EMDE and EMDL. Each query returns its rows as JObjects, with chosen string
 * columns cut of trailing spaces. Each child set is wrapped in a ChildForJoin that gives the
 * parent property to create, a match on EMCo and Department, and the columns to drop from child
 * rows. JoinParentAndChildren combines the parents with the four sets, and the result streams to
 * the caller over one connection shared by all five queries.
 */
using Dapper;
using GnetLogger;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace Velrilin.Attachments.Vista.em.v2.departments
{
    public class DataReader : DataReaderBase
    {
        public const string Pointer = Constants.departments.ObjectCacheEndpoint;


        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger, CacheWriterObjectConfig config)
            : base(systemConfig, logger)
        {
        }

        /// <summary>
        /// Because this is an iterator, nothing in the body runs until the caller starts
        /// enumerating. That includes opening the connection and running the queries.
        /// </summary>
        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            using (var connection = GetOpenConnection())
            {


                // WITH (NOLOCK) reads without taking shared locks. Ordering by EMCo and then
                // Department fixes the order of the parent rows passed to the join.
                const string departmentsSql = @"
    SELECT *
    FROM EMDM WITH (NOLOCK)
    WHERE EMCo in (@EMCO_List)
    ORDER BY EMCo, Department
    ";
                // Each company from the squashed config becomes an InClauseValue. The same list is
                // bound to @EMCO_List in all five queries, so parents and children are drawn from
                // the same companies.
                var companiesForSql = companyConfigSquashed.Companies.Select(c=> new DbConnectionExtensions.InClauseValue { Value = c }).ToList();
                // The Department transform returns a null value unchanged and otherwise rebuilds
                // the property with trailing spaces removed. For example, "D10  " becomes "D10".
                // Only space characters are cut, not tabs.
                var departments = connection.QueryForJObjectWithCustomFields(departmentsSql, new Dictionary<string, object> { { "@EMCO_List", companiesForSql } }, null, null, new Dictionary<string, Func<JProperty, JProperty>>()
                {
                    { "Department", property => property.Value<string>() == null ? property : new JProperty(property.Name, property.Value<string>().TrimEnd(' ') ) },
                });

                // Department is trimmed again in every child query because Match compares EMCo and
                // Department with JToken.DeepEquals, which is exact. A parent "D10" would not
                // equal a child "D10  " if only one side were trimmed. GLAcct is trimmed as well
                // but takes no part in matching. EMCo and Department are listed for removal from
                // each child because they repeat the matched parent's keys.
                var costTypesForJoin = new DataReaderBase.ChildForJoin
                {
                    ParentPropertyNameToCreate = "CostTypes",
                    Child = connection.QueryForJObjectWithCustomFields(@"
    SELECT *
    FROM EMDG WITH (NOLOCK)
    WHERE EMCo in (@EMCO_List)
    ORDER BY EMCo, Department, EMGroup, CostType
    ", new Dictionary<string, object> { { "@EMCO_List", companiesForSql } }, null, null, new Dictionary<string, Func<JProperty, JProperty>>()
                {
                    { "Department", property => property.Value<string>() == null ? property : new JProperty(property.Name, property.Value<string>().TrimEnd(' ') ) },
                    { "GLAcct", property => property.Value<string>() == null ? property : new JProperty(property.Name, property.Value<string>().TrimEnd(' ') ) },
                }),
                    Match = (p, c) => JToken.DeepEquals(p["EMCo"], c["EMCo"]) && JToken.DeepEquals(p["Department"], c["Department"]),
                    ChildPropertiesToRemove = new List<string> { "EMCo", "Department" },
                };

                // This is the same key match and removal list as the cost types, applied to EMDO.
                // CostCode is also trimmed so its values carry no trailing padding.
                var costCodesForJoin = new DataReaderBase.ChildForJoin
                {
                    ParentPropertyNameToCreate = "CostCodes",
                    Child = connection.QueryForJObjectWithCustomFields(@"
    SELECT *
    FROM EMDO WITH (NOLOCK)
    WHERE EMCo in (@EMCO_List)
    ORDER BY EMCo, Department, EMGroup, CostCode
    ", new Dictionary<string, object> { { "@EMCO_List", companiesForSql } }, null, null, new Dictionary<string, Func<JProperty, JProperty>>()
                {
                    { "Department", property => property.Value<string>() == null ? property : new JProperty(property.Name, property.Value<string>().TrimEnd(' ') ) },
                    { "CostCode", property => property.Value<string>() == null ? property : new JProperty(property.Name, property.Value<string>().TrimEnd(' ') ) },
                    { "GLAcct", property => property.Value<string>() == null ? property : new JProperty(property.Name, property.Value<string>().TrimEnd(' ') ) },
                }),
                    Match = (p, c) => JToken.DeepEquals(p["EMCo"], c["EMCo"]) && JToken.DeepEquals(p["Department"], c["Department"]),
                    ChildPropertiesToRemove = new List<string> { "EMCo", "Department" },
                };

                // EMDE here and EMDL below keep the same match and removals. Only Department and
                // GLAcct are trimmed in each.
                var earnTypesForJoin = new DataReaderBase.ChildForJoin
                {
                    ParentPropertyNameToCreate = "EarnTypes",
                    Child = connection.QueryForJObjectWithCustomFields(@"
    SELECT *
    FROM EMDE WITH (NOLOCK)
    WHERE EMCo in (@EMCO_List)
    ORDER BY EMCo, Department, EarnType
    ", new Dictionary<string, object> { { "@EMCO_List", companiesForSql } }, null, null, new Dictionary<string, Func<JProperty, JProperty>>()
                {
                    { "Department", property => property.Value<string>() == null ? property : new JProperty(property.Name, property.Value<string>().TrimEnd(' ') ) },
                    { "GLAcct", property => property.Value<string>() == null ? property : new JProperty(property.Name, property.Value<string>().TrimEnd(' ') ) },
                }),
                    Match = (p, c) => JToken.DeepEquals(p["EMCo"], c["EMCo"]) && JToken.DeepEquals(p["Department"], c["Department"]),
                    ChildPropertiesToRemove = new List<string> { "EMCo", "Department" },
                };

                var liabTypesForJoin = new DataReaderBase.ChildForJoin
                {
                    ParentPropertyNameToCreate = "LiabTypes",
                    Child = connection.QueryForJObjectWithCustomFields(@"
    SELECT *
    FROM EMDL WITH (NOLOCK)
    WHERE EMCo in (@EMCO_List)
    ORDER BY EMCo, Department, LiabType
    ", new Dictionary<string, object> { { "@EMCO_List", companiesForSql } }, null, null, new Dictionary<string, Func<JProperty, JProperty>>()
                {
                    { "Department", property => property.Value<string>() == null ? property : new JProperty(property.Name, property.Value<string>().TrimEnd(' ') ) },
                    { "GLAcct", property => property.Value<string>() == null ? property : new JProperty(property.Name, property.Value<string>().TrimEnd(' ') ) },
                }),
                    Match = (p, c) => JToken.DeepEquals(p["EMCo"], c["EMCo"]) && JToken.DeepEquals(p["Department"], c["Department"]),
                    ChildPropertiesToRemove = new List<string> { "EMCo", "Department" },
                };

                // The parents come first, then the four child sets. Each set carries its own new
                // property name, match rule and removal list.
                var output = this.JoinParentAndChildren(departments, 
                    costTypesForJoin, 
                    costCodesForJoin, 
                    earnTypesForJoin,
                    liabTypesForJoin
                    );

                // Rows are yielded inside the using block. The connection therefore stays open
                // until the last row is consumed or the enumerator is disposed early.
                foreach (var row in output)
                    yield return row;
            }
        }

    }
}
