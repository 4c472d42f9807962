/*
 * Reads parent rows and child rows from the Sage 100 SQL database as JSON objects through
 * Dapper-based helpers and trims trailing spaces from one string column in each query. It then
 * attaches matching children to each parent under a new property and streams the joined objects to
 * the caller. Because the method is an iterator, the connection stays open until enumeration ends.
 */
using Velrilin.Attachments.Sage100.ConfigModels;
using Velrilin.Attachments.Sage100.Extensions;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.SystemInterface;
using Dapper;
using GnetLogger;
using PriviNia.Core.Extensions;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.JsonUtilities;
using System.Collections.Generic;

namespace Velrilin.Attachments.Sage100.TemplateClasses.TODOobject
{
    public class DataReader : DataReaderBase
    {
        private readonly Sage100SystemConfig _systemConfig;

        /// <summary>
        /// The logger and object config are accepted but not stored; only the system config is
        /// kept, for opening connections.
        /// </summary>
        public DataReader(Sage100SystemConfig systemConfig, ILogger logger, CacheWriterObjectConfig config) : base()
        {
            _systemConfig = systemConfig;
        }

        /// <summary>
        /// As an iterator, this opens no connection when called; the connection opens on the first
        /// MoveNext and is disposed when enumeration completes or the enumerator is disposed.
        /// </summary>
        protected override IEnumerable<JObject> GetSage100Objects()
        {
            using (var conn = _systemConfig.GetOpenConnection())
            {
                // Each propertyOperations entry rewrites the named property: a null string value
                // is passed through unchanged, otherwise trailing spaces are removed, so "ABC   "
                // becomes "ABC".
                var objects = conn.QueryForJObjectWithCustomFields(@"
                    SELECT *
                    FROM TODO WITH (NOLOCK)
                    WHERE TODO Co in (@TODOCO_List)
                    ORDER BY TODO
                    ", propertyOperations: new Dictionary<string, System.Func<JProperty, JProperty>>
                    {
                        {
                            "TODO",
                            property => property.Value<string>() == null
                                ? property
                                : new JProperty(property.Name, property.Value<string>().TrimEnd(' '))
                        }
                    });

                // Match uses JToken.DeepEquals, which compares token type as well as value, so a
                // key read as a number on one side and a string on the other never matches.
                var joinedObjects = objects.JoinChildren(new ChildForJoin
                {
                    ParentPropertyNameToCreate = "<TODO>",
                    Child = conn.QueryForJObjectWithCustomFields(@"
                        SELECT *
                        FROM TODO WITH (NOLOCK)
                        WHERE TODO Co in (@TODOCO_List)
                        ORDER BY TODO
                        ", propertyOperations: new Dictionary<string, System.Func<JProperty, JProperty>>
                        {
                            {
                                "TODO",
                                property => property.Value<string>() == null
                                    ? property
                                    : new JProperty(property.Name, property.Value<string>().TrimEnd(' '))
                            }
                        }),
                    Match = (p, c) => JToken.DeepEquals(p["<TODO>"], c["<TODO>"]),
                    ChildPropertiesToRemove = new List<string>
                    {
                        "<TODO>"
                    }
                });

                // Yielding inside the using block keeps the connection open until every joined
                // object has been consumed.
                foreach (var joinedObj in joinedObjects)
                {
                    yield return joinedObj;
                }
            }
        }
    }
}
