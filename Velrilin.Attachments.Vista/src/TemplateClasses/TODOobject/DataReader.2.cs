/*
 * Reads rows for the configured companies with two SQL queries over one open connection and
 * streams back parent JSON objects joined with their matching child rows. GetViewpointObjects
 * builds the company list once and fetches the parent rows. It then fetches the child rows into a
 * ChildForJoin with a deep-equality match rule and hands both to JoinParentAndChildren.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Vista.CacheWriter;
using Newtonsoft.Json.Linq;

namespace Velrilin.Attachments.Vista.TemplateClasses.TODOobject
{
    public class DataReader : DataReaderBase
    {
        public DataReader(ConfigModels.ViewpointSystemConfig systemConfig, GnetLogger.ILogger logger, CacheWriterObjectConfig config)
            : base(systemConfig, logger)
        {
        }

        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            // This method is an iterator, so nothing in it runs until the caller starts
            // enumerating. The using block keeps the connection open until enumeration ends or the
            // enumerator is disposed.
            using (SqlConnection conn = GetOpenConnection())
            {
                // Built once and reused as the parameter value for both the parent and the child
                // query.
                var companyList = companyConfigSquashed.Companies.Select(a => new DbConnectionExtensions.InClauseValue
                    {
                        Value = a
                    })
                    .ToList();

                int commandTimeout_Seconds = 60;
                var childPropertiesToRemove = new List<string> { "<TODO>" };
                // Trims only trailing spaces from a string value, so "AB  " becomes "AB" while "
                // AB" is unchanged; a property whose value reads as a null string is returned as
                // it is.
                Func<JProperty, JProperty> trimValue = property =>
                    property.Value.Value<string>() == null
                        ? property
                        : new JProperty(property.Name, property.Value.Value<string>().TrimEnd(' '));

                // do fetch
                var parent =
                    conn.QueryForJObjectWithCustomFields(
                        @"
    SELECT *
    FROM TODO WITH (NOLOCK)
    WHERE TODO Co in (@TODOCO_List)
    ORDER BY TODO
    ",
                        new Dictionary<string, object> { { "@TODOCo_List", companyList } }, null, null,
                        new Dictionary<string, Func<JProperty, JProperty>> { { "TODO", trimValue } }, null, commandTimeout_Seconds);

                // Match compares the same-named property on parent and child with
                // JToken.DeepEquals, so both token type and value must agree; the properties
                // listed in childPropertiesToRemove are given to the join along with the child
                // rows.
                var childForJoin = new ChildForJoin()
                {
                    ParentPropertyNameToCreate = "<TODO>",
                    Child = conn.QueryForJObjectWithCustomFields(
                        @"
    SELECT *
    FROM TODO WITH (NOLOCK)
    WHERE TODO Co in (@TODOCO_List)
    ORDER BY TODO
    ",
                        new Dictionary<string, object> {{"@TODOCo_List", companyList}}, null, null,
                        new Dictionary<string, Func<JProperty, JProperty>> { { "TODO", trimValue } }, null, commandTimeout_Seconds),
                    Match = (p, c) => JToken.DeepEquals(p["<TODO>"], c["<TODO>"]),
                    ChildPropertiesToRemove = childPropertiesToRemove
                };

                // The joined sequence is yielded item by item inside the using block, so the
                // connection stays open for the whole enumeration.
                IEnumerable<JObject> joined = JoinParentAndChildren(parent, childForJoin);

                foreach (var item in joined)
                {
                    yield return item;
                }
            }
        }
    }
}
