/*
 * Builds insurance template documents for the configured companies. Each JCTN row is a parent, and
 * JCTI rows with the same JCCo and InsTemplate are attached under Phases. Both queries filter on
 * the same company list over one open connection. The joined templates are streamed back lazily,
 * and the connection is held open until enumeration ends.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Linq;
using Velrilin.Attachments.Vista.ConfigModels;
using GnetLogger;
using Velrilin.Attachments.Vista.CacheWriter;
using Dapper;
using PriviNia.Core.SystemInterface;

namespace Velrilin.Attachments.Vista.jc.v2.insurance_templates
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
                // The parent query has no property operations, so InsTemplate is compared exactly
                // as read.
                var insurance = conn.QueryForJObjectWithCustomFields( @"
                        SELECT * 
                        FROM JCTN WITH (NOLOCK) 
                        WHERE JCCo in (@JCCo_List)
                        ORDER BY JCCo, InsTemplate"
                        , new Dictionary<string, object>() {
                            { "@JCCo_List", jccoList }
                        }, timeout: 60 );

                // JCTI is queried while this argument is built, ordered by JCCo, InsTemplate,
                // PhaseGroup and Phase. Phase and InsCode have trailing spaces removed when not
                // null, for example "P1  " becomes "P1"; neither affects matching. Children match
                // on exact JCCo and InsTemplate equality, and those two keys are listed for
                // removal from each child.
                var completeTemplates = JoinParentAndChildren( insurance, new ChildForJoin
                {
                    ParentPropertyNameToCreate = "Phases",
                    Child = conn.QueryForJObjectWithCustomFields( @"
                                SELECT * 
                                FROM JCTI WITH (NOLOCK) 
                                WHERE JCCo in (@JCCo_List)
                                ORDER BY JCCo, InsTemplate, PhaseGroup, Phase",
                                new Dictionary<string, object> {
                            { "@JCCo_List", jccoList},
                                },
                                propertyOperations: new Dictionary<string, System.Func<JProperty, JProperty>> {
                                    {"Phase", (property) => property.Value.Value<string>()==null ? property : new JProperty(property.Name, property.Value.Value<string>().TrimEnd(' ')) },
                                    {"InsCode", (property) => property.Value.Value<string>()==null ? property : new JProperty(property.Name, property.Value.Value<string>().TrimEnd(' ')) }

                                }, timeout: 60
                                ),
                    Match = (p, c) => JToken.DeepEquals( p["JCCo"], c["JCCo"] ) && JToken.DeepEquals( p["InsTemplate"], c["InsTemplate"] ),
                    ChildPropertiesToRemove = new List<string>() { "JCCo", "InsTemplate" }
                } );

                // Each joined template is yielded from inside the using block, so disposal of the
                // connection waits for the caller.
                foreach( var ct in completeTemplates )
                {
                    yield return ct;
                }
            }

        }

    }
}
