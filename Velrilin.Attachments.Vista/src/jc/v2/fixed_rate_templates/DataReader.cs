/*
 * Builds fixed rate template documents for the configured companies. Each JCRT row is a parent,
 * and JCRD detail rows with the same JCCo and RateTemplate are attached under DetailItems. Both
 * queries share one company list and one open connection. The joined templates are yielded lazily
 * while that connection stays open.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Linq;
using Velrilin.Attachments.Vista.ConfigModels;
using GnetLogger;
using Velrilin.Attachments.Vista.CacheWriter;
using Dapper;
using PriviNia.Core.SystemInterface;

namespace Velrilin.Attachments.Vista.jc.v2.fixed_rate_templates
{
    public class DataReader : DataReaderBase
    {
        public DataReader( ViewpointSystemConfig systemConfig, ILogger logger, CacheWriterObjectConfig config ) : base( systemConfig, logger )
        {
        }

        protected override IEnumerable<JObject> GetViewpointObjects( CompanyConfigSquashed companyConfigSquashed )
        {
            var jccoList = companyConfigSquashed.Companies.Select( a => new DbConnectionExtensions.InClauseValue() { Value = a } ).ToList();

            using( var conn = GetOpenConnection() )
            {
                // Parent rows get no property operations, so their values pass through untrimmed.
                var fixedRates = conn.QueryForJObjectWithCustomFields( @"
                        SELECT * 
                        FROM JCRT WITH (NOLOCK) 
                        WHERE JCCo in (@JCCo_List)
                        ORDER BY JCCo, RateTemplate"
                        , new Dictionary<string, object>() {
                            { "@JCCo_List", jccoList }
                        }, timeout: 60 );

                // The JCRD query runs while this argument is built. Craft and Class lose trailing
                // spaces when not null, for example "C1  " becomes "C1"; neither is a match key.
                // Children match on exact DeepEquals of JCCo and RateTemplate, and those two keys
                // are listed for removal from each child.
                var completeTemplates = JoinParentAndChildren( fixedRates, new ChildForJoin
                {
                    ParentPropertyNameToCreate = "DetailItems",
                    Child = conn.QueryForJObjectWithCustomFields( @"
                                SELECT * 
                                FROM JCRD WITH (NOLOCK) 
                                WHERE JCCo in (@JCCo_List)
                                ORDER BY JCCo, RateTemplate, Seq",
                                new Dictionary<string, object> {
                            { "@JCCo_List", jccoList},
                                },
                                propertyOperations: new Dictionary<string, System.Func<JProperty, JProperty>> {
                                    {"Craft", (property) => property.Value.Value<string>()==null ? property : new JProperty(property.Name, property.Value.Value<string>().TrimEnd(' ')) },
                                    {"Class", (property) => property.Value.Value<string>()==null ? property : new JProperty(property.Name, property.Value.Value<string>().TrimEnd(' ')) }
                                }, timeout: 60
                                ),
                    Match = (p, c) => JToken.DeepEquals( p["JCCo"], c["JCCo"] ) && JToken.DeepEquals( p["RateTemplate"], c["RateTemplate"] ),
                    ChildPropertiesToRemove = new List<string>() { "JCCo", "RateTemplate" }
                } );

                // Yielding inside the using block keeps the connection open until enumeration ends
                // or the enumerator is disposed.
                foreach( var crew in completeTemplates )
                {
                    yield return crew;
                }
            }

        }

    }
}
