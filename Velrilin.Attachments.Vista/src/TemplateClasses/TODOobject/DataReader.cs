/*
 * Reads rows for the configured companies from the database and returns them as JSON objects, each
 * parent row carrying its matching child rows. GetViewpointObjects runs a parent query and a child
 * query on one open connection, both filtered by the same company list. It then hands both result
 * sets to JoinParentAndChildren from the base class, which nests the children inside their
 * parents.
 */
#region

using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using Dapper;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using GnetLogger;
using PriviNia.Core.SystemInterface;

#endregion

namespace Velrilin.Attachments.Vista.TemplateClasses.TODOobject
{

    public class DataReader : DataReaderBase
    {
        #region Constructors

        public DataReader(ViewpointSystemConfig systemConfig
                            , ILogger logger
                            , CacheWriterObjectConfig config)
            : base(
                systemConfig
                , logger)
        { }

        #endregion
        #region Methods

        #region Overrides

        /// <summary>
        /// This is an iterator, so nothing runs until the caller starts enumerating, not even
        /// opening the connection. The connection then stays open until enumeration ends or the
        /// enumerator is disposed.
        /// </summary>
        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            using (SqlConnection conn = GetOpenConnection())
            {
                //We have to build up the list of where clause things because
                //our Dictionary<string,obj> approach doesn't work with lists on a in clause
                var coList = companyConfigSquashed.Companies.Select(a => new DbConnectionExtensions.InClauseValue
                                                                     {
                                                                         Value = a
                                                                     }).ToList();
                var objects = conn.QueryForJObjectWithCustomFields(@"
    SELECT *
    FROM TODO WITH (NOLOCK)
    WHERE TODO Co in (@TODOCO_List)
    ORDER BY TODO
    ", new Dictionary<string, object>
    {
        {"@TODOCo_List", coList} //Since this is a list of "InClauseValue" Dapper should be and understand how to handle it
    }, customFieldOutputs: 
        new Dictionary<string, System.Func<JProperty, JProperty>>
        {
            {"TODO", property => System.String.IsNullOrEmpty(property.Value.Value<string>()) ? property : new JProperty(property.Name, property.Value.Value<string>().TrimEnd(' '))}
        });

                // A child is attached to a parent when their key tokens are deep-equal. Children
                // are stored under the property named by ParentPropertyNameToCreate. The key
                // listed in ChildPropertiesToRemove is stripped from each child so the key is not
                // repeated inside the parent.
                var jObjectsWithChildren = JoinParentAndChildren(objects,
                new ChildForJoin
                {
                    ParentPropertyNameToCreate = "<TODO>",
                    Child = conn.QueryForJObjectWithCustomFields(@"
    SELECT *
    FROM TODO WITH (NOLOCK)
    WHERE TODO Co in (@TODOCO_List)
    ORDER BY TODO
    ", new Dictionary<string, object>
    {
        {"@TODOCo_List", coList} //Since this is a list of "InClauseValue" Dapper should be and understand how to handle it
    }, customFieldOutputs: 
        new Dictionary<string, System.Func<JProperty, JProperty>>
                {
                    {"TODO", property => System.String.IsNullOrEmpty(property.Value.Value<string>()) ? property : new JProperty(property.Name, property.Value.Value<string>().TrimEnd(' '))}
                }),
                    Match = (p, c) => JToken.DeepEquals(p["<TODO>"], c["<TODO>"]),
                    ChildPropertiesToRemove = new List<string>
                            {
                            "<TODO>"
                            }
                });

                foreach (var jObject in jObjectsWithChildren)
                {
                    yield return jObject;
                }
            }
        }

        #endregion

        #endregion
    }

}
