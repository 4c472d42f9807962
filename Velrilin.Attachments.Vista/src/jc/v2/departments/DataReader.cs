/*
 * Builds department documents for the configured companies. JCDM department rows are the parents.
 * Rows from JCDC, JCDO, JCDL and JCDE that share a JCCo and Department are attached under
 * CostTypes, PhaseOverrides, LiabilityTypes and EarningTypes. All five queries filter on the same
 * company list and run on one open connection from the base class. Department values, and Phase in
 * JCDO, have trailing spaces trimmed so parent and child keys compare equal. The joined parents
 * are yielded one at a time while the connection stays open.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Linq;
using Velrilin.Attachments.Vista.ConfigModels;
using GnetLogger;
using Velrilin.Attachments.Vista.CacheWriter;
using Dapper;
using PriviNia.Core.SystemInterface;

namespace Velrilin.Attachments.Vista.jc.v2.departments
{
    public class DataReader : DataReaderBase
    {
        public DataReader( ViewpointSystemConfig systemConfig, ILogger logger, CacheWriterObjectConfig config ) : base( systemConfig, logger )
        {
        }

        /// <summary>
        /// Overrides the base hook that supplies raw objects for a squashed company config; only
        /// its Companies list is read here.
        /// </summary>
        protected override IEnumerable<JObject> GetViewpointObjects( CompanyConfigSquashed companyConfigSquashed )
        {
            // Company numbers are wrapped as InClauseValue items and reused as the @JCCo_List
            // parameter by every query below, so all five tables are filtered to the same
            // companies.
            var jccoList = companyConfigSquashed.Companies.Select( a => new DbConnectionExtensions.InClauseValue() { Value = a } ).ToList();

            // Because the method is an iterator, the connection is opened only when the caller
            // first enumerates. It is disposed when enumeration finishes or the enumerator is
            // disposed.
            using( var conn = GetOpenConnection() )
            {
                // The Department operation replaces a non-null value with one stripped of trailing
                // spaces, for example "D1   " becomes "D1". A null value keeps the original
                // property, and only trailing spaces are removed, so leading spaces stay.
                var departments = conn.QueryForJObjectWithCustomFields( @"
                        SELECT * 
                        FROM JCDM WITH (NOLOCK) 
                        WHERE JCCo in (@JCCo_List)
                        ORDER BY JCCo, Department",
                                new Dictionary<string, object> {
                            { "@JCCo_List", jccoList},
                                },
                                propertyOperations: new Dictionary<string, System.Func<JProperty, JProperty>> {
                                    {"Department", (property) => property.Value.Value<string>()==null ? property : new JProperty(property.Name, property.Value.Value<string>().TrimEnd(' ')) },
                                }, timeout: 60
                                );

                // Every Child query runs while the arguments are built, before
                // JoinParentAndChildren is called. Each ChildForJoin pairs a child row with a
                // department when both JCCo and Department are equal under JToken.DeepEquals,
                // which compares type and value exactly. The trimming applied to both sides is
                // what lets padded and unpadded codes match. The named property receives the
                // children. JCCo and Department repeat the parent's values, so they are listed for
                // removal from each child. JCDO also trims Phase, which is not part of the match.
                var completeDepartments = JoinParentAndChildren( departments, new ChildForJoin
                {
                    ParentPropertyNameToCreate = "CostTypes",
                    Child = conn.QueryForJObjectWithCustomFields( @"
                                SELECT * 
                                FROM JCDC WITH (NOLOCK) 
                                WHERE JCCo in (@JCCo_List)
                                ORDER BY JCCo, Department, PhaseGroup, CostType",
                                new Dictionary<string, object> {
                            { "@JCCo_List", jccoList},
                                },
                                propertyOperations: new Dictionary<string, System.Func<JProperty, JProperty>> {
                                    {"Department", (property) => property.Value.Value<string>()==null ? property : new JProperty(property.Name, property.Value.Value<string>().TrimEnd(' ')) },
                                }, timeout: 60
                                ),
                    Match = (p, c) => JToken.DeepEquals( p["JCCo"], c["JCCo"] ) && JToken.DeepEquals( p["Department"], c["Department"] ),
                    ChildPropertiesToRemove = new List<string>() { "JCCo", "Department" }
                },
                new ChildForJoin
                {
                    ParentPropertyNameToCreate = "PhaseOverrides",
                    Child = conn.QueryForJObjectWithCustomFields( @"
                                SELECT * 
                                FROM JCDO WITH (NOLOCK) 
                                WHERE JCCo in (@JCCo_List)
                                ORDER BY JCCo, Department, PhaseGroup, Phase",
                                new Dictionary<string, object> {
                            { "@JCCo_List", jccoList},
                                },
                                propertyOperations: new Dictionary<string, System.Func<JProperty, JProperty>> {
                                    {"Department", (property) => property.Value.Value<string>()==null ? property : new JProperty(property.Name, property.Value.Value<string>().TrimEnd(' ')) },
                                    {"Phase", (property) => property.Value.Value<string>()==null ? property : new JProperty(property.Name, property.Value.Value<string>().TrimEnd(' ')) },
                                }, timeout: 60
                                ),
                    Match = (p, c) => JToken.DeepEquals( p["JCCo"], c["JCCo"] ) && JToken.DeepEquals( p["Department"], c["Department"] ),
                    ChildPropertiesToRemove = new List<string>() { "JCCo", "Department" }
                },
                new ChildForJoin
                {
                    ParentPropertyNameToCreate = "LiabilityTypes",
                    Child = conn.QueryForJObjectWithCustomFields( @"
                                SELECT * 
                                FROM JCDL WITH (NOLOCK) 
                                WHERE JCCo in (@JCCo_List)
                                ORDER BY JCCo, Department, LiabType",
                                new Dictionary<string, object> {
                            { "@JCCo_List", jccoList},
                                },
                                propertyOperations: new Dictionary<string, System.Func<JProperty, JProperty>> {
                                    {"Department", (property) => property.Value.Value<string>()==null ? property : new JProperty(property.Name, property.Value.Value<string>().TrimEnd(' ')) },
                                }, timeout: 60
                                ),
                    Match = (p, c) => JToken.DeepEquals( p["JCCo"], c["JCCo"] ) && JToken.DeepEquals( p["Department"], c["Department"] ),
                    ChildPropertiesToRemove = new List<string>() { "JCCo", "Department" }
                },
                new ChildForJoin
                {
                    ParentPropertyNameToCreate = "EarningTypes",
                    Child = conn.QueryForJObjectWithCustomFields( @"
                                SELECT * 
                                FROM JCDE WITH (NOLOCK) 
                                WHERE JCCo in (@JCCo_List)
                                ORDER BY JCCo, Department, EarnType",
                                new Dictionary<string, object> {
                            { "@JCCo_List", jccoList},
                                },
                                propertyOperations: new Dictionary<string, System.Func<JProperty, JProperty>> {
                                    {"Department", (property) => property.Value.Value<string>()==null ? property : new JProperty(property.Name, property.Value.Value<string>().TrimEnd(' ')) },
                                }, timeout: 60
                                ),
                    Match = (p, c) => JToken.DeepEquals( p["JCCo"], c["JCCo"] ) && JToken.DeepEquals( p["Department"], c["Department"] ),
                    ChildPropertiesToRemove = new List<string>() { "JCCo", "Department" }
                } );


                // Each joined department is yielded inside the using block, so the connection
                // stays open until the caller stops enumerating.
                foreach( var dept in completeDepartments )
                {
                    yield return dept;
                }
            }

        }

    }
}
